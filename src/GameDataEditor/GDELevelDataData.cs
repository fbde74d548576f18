/*
 * Holds one level's settings and progress as fields that are filled in two passes and written back
 * one field at a time. LoadFromDict sets the key and takes starting values from a data dictionary,
 * then LoadFromSavedData lays saved values over them. The setters save each changed scalar at
 * once, while the three lists are saved only by their Set_ methods. The Reset_ methods restore a
 * field's default through GDEDataManager and read it back from the fetched dictionary, and
 * ResetAll does this for every field and then goes through LoadFromDict. Each saved entry's name
 * is the shared _key, an underscore and the field's key string.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// One level's rules and progress, keyed "level" plus its number. Each setter writes to saved data
	/// under "&lt;key&gt;_&lt;field&gt;"; for example, nowStars on key "level2" is saved as "level2_nowStars".
	/// </summary>
	[System.Serializable]
	public class GDELevelDataData : IGDEData
	{
		/// <summary>
		/// Unity serializes these private backing fields through SerializeField; the load and reset
		/// methods write them directly, so those writes save nothing.
		/// </summary>
		[SerializeField]
		private bool _isunlcok;
		public bool isunlcok
		{
			get
			{
				return _isunlcok;
			}
			set
			{
				// Saved at once, and only when the value changes.
				if(_isunlcok != value)
				{
					_isunlcok = value;
					// With _key "level3", unlocking saves true under "level3_isunlcok".
					GDEDataManager.SetBool(_key + "_" + isunlcokKey, _isunlcok);
				}
			}
		}
		
		[SerializeField]
		private int _nowStars;
		public int nowStars
		{
			get
			{
				return _nowStars;
			}
			set
			{
				if(_nowStars != value)
				{
					_nowStars = value;
					GDEDataManager.SetInt(_key + "_" + nowStarsKey, _nowStars);
				}
			}
		}
		
		[SerializeField]
		private int _money;
		public int money
		{
			get
			{
				return _money;
			}
			set
			{
				if(_money != value)
				{
					_money = value;
					// This level's money has its own "<key>_money" entry, apart from the player's
					// "UserData_money".
					GDEDataManager.SetInt(_key + "_" + moneyKey, _money);
				}
			}
		}
		
		[SerializeField]
		private int _g1stFee;
		public int g1stFee
		{
			get
			{
				return _g1stFee;
			}
			set
			{
				if(_g1stFee != value)
				{
					_g1stFee = value;
					GDEDataManager.SetInt(_key + "_" + g1stFeeKey, _g1stFee);
				}
			}
		}
		
		[SerializeField]
		private int _g2stFee;
		public int g2stFee
		{
			get
			{
				return _g2stFee;
			}
			set
			{
				if(_g2stFee != value)
				{
					_g2stFee = value;
					GDEDataManager.SetInt(_key + "_" + g2stFeeKey, _g2stFee);
				}
			}
		}
		
		[SerializeField]
		private int _g3stFee;
		public int g3stFee
		{
			get
			{
				return _g3stFee;
			}
			set
			{
				if(_g3stFee != value)
				{
					_g3stFee = value;
					GDEDataManager.SetInt(_key + "_" + g3stFeeKey, _g3stFee);
				}
			}
		}
		
		[SerializeField]
		private int _MaxFeeRecord;
		public int MaxFeeRecord
		{
			get
			{
				return _MaxFeeRecord;
			}
			set
			{
				if(_MaxFeeRecord != value)
				{
					_MaxFeeRecord = value;
					GDEDataManager.SetInt(_key + "_" + MaxFeeRecordKey, _MaxFeeRecord);
				}
			}
		}
		
		[SerializeField]
		private float _TimeLeftRewardRatio;
		public float TimeLeftRewardRatio
		{
			get
			{
				return _TimeLeftRewardRatio;
			}
			set
			{
				// The float comparison is exact, so any difference, however small, counts as a
				// change and is saved.
				if(_TimeLeftRewardRatio != value)
				{
					_TimeLeftRewardRatio = value;
					GDEDataManager.SetFloat(_key + "_" + TimeLeftRewardRatioKey, _TimeLeftRewardRatio);
				}
			}
		}
		
		[SerializeField]
		private float _timeOutComplaintSpeed;
		public float timeOutComplaintSpeed
		{
			get
			{
				return _timeOutComplaintSpeed;
			}
			set
			{
				if(_timeOutComplaintSpeed != value)
				{
					_timeOutComplaintSpeed = value;
					GDEDataManager.SetFloat(_key + "_" + timeOutComplaintSpeedKey, _timeOutComplaintSpeed);
				}
			}
		}
		
		[SerializeField]
		private float _maxComplaintValue;
		public float maxComplaintValue
		{
			get
			{
				return _maxComplaintValue;
			}
			set
			{
				if(_maxComplaintValue != value)
				{
					_maxComplaintValue = value;
					GDEDataManager.SetFloat(_key + "_" + maxComplaintValueKey, _maxComplaintValue);
				}
			}
		}
		
		/// <summary>
		/// One entry per stop (times, fees) or per complaint face (rising thresholds). Changing a list
		/// saves nothing until its Set_ method is called.
		/// </summary>
		public List<float> missionTimeList;
		/// <summary>
		/// The whole list is written in one call; on key "level2" it is saved as
		/// "level2_missionTimeList".
		/// </summary>
		public void Set_missionTimeList()
		{
			GDEDataManager.SetFloatList(_key + "_" + missionTimeListKey, missionTimeList);
		}
		public List<float> missionBaseFeeList;
		public void Set_missionBaseFeeList()
		{
			GDEDataManager.SetFloatList(_key + "_" + missionBaseFeeListKey, missionBaseFeeList);
		}
		public List<float> complaintLevelValues;
		public void Set_complaintLevelValues()
		{
			GDEDataManager.SetFloatList(_key + "_" + complaintLevelValuesKey, complaintLevelValues);
		}
		
		/// <summary>
		/// These strings name each field both in the default dictionary and, after "&lt;key&gt;_",
		/// in saved data; renaming one leaves values saved under the old name unread.
		/// </summary>
		private static string isunlcokKey = "isunlcok";
		private static string nowStarsKey = "nowStars";
		private static string moneyKey = "money";
		private static string g1stFeeKey = "g1stFee";
		private static string g2stFeeKey = "g2stFee";
		private static string g3stFeeKey = "g3stFee";
		private static string MaxFeeRecordKey = "MaxFeeRecord";
		private static string TimeLeftRewardRatioKey = "TimeLeftRewardRatio";
		private static string timeOutComplaintSpeedKey = "timeOutComplaintSpeed";
		private static string maxComplaintValueKey = "maxComplaintValue";
		private static string missionTimeListKey = "missionTimeList";
		private static string missionBaseFeeListKey = "missionBaseFeeList";
		private static string complaintLevelValuesKey = "complaintLevelValues";
		
		
		/// <summary>
		/// With an empty key, every setter saves under "_&lt;field&gt;", for example "_nowStars",
		/// until a load sets _key.
		/// </summary>
		public GDELevelDataData()
		{
			_key = string.Empty;
		}
		
		public GDELevelDataData(string key)
		{
			_key = key;
		}
		
		/// <summary>
		/// Order matters: dictionary values are read first as the starting point, then saved values
		/// are laid over them, so saved progress wins over defaults. A null dictionary skips
		/// straight to saved data, with the fields' present values as fallbacks.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			// Each TryGet writes the backing field through its out parameter, so no setter runs
			// and nothing is saved here.
			dict.TryGetBool(isunlcokKey, out _isunlcok);
			dict.TryGetInt(nowStarsKey, out _nowStars);
			dict.TryGetInt(moneyKey, out _money);
			dict.TryGetInt(g1stFeeKey, out _g1stFee);
			dict.TryGetInt(g2stFeeKey, out _g2stFee);
			dict.TryGetInt(g3stFeeKey, out _g3stFee);
			dict.TryGetInt(MaxFeeRecordKey, out _MaxFeeRecord);
			dict.TryGetFloat(TimeLeftRewardRatioKey, out _TimeLeftRewardRatio);
			dict.TryGetFloat(timeOutComplaintSpeedKey, out _timeOutComplaintSpeed);
			dict.TryGetFloat(maxComplaintValueKey, out _maxComplaintValue);
			dict.TryGetFloatList(missionTimeListKey, out missionTimeList);
			dict.TryGetFloatList(missionBaseFeeListKey, out missionBaseFeeList);
			dict.TryGetFloatList(complaintLevelValuesKey, out complaintLevelValues);
			LoadFromSavedData(dataKey);
		}
		
		public override void LoadFromSavedData(string dataKey)
		{
			// _key is set again here because this method can also be called on its own, not only
			// from LoadFromDict.
			_key = dataKey;
			// Each Get is handed the field's present value as its fallback. Called alone after
			// construction, that fallback is the C# default: false, 0, 0f or a null list.
			_isunlcok = GDEDataManager.GetBool(_key + "_" + isunlcokKey, _isunlcok);
			_nowStars = GDEDataManager.GetInt(_key + "_" + nowStarsKey, _nowStars);
			_money = GDEDataManager.GetInt(_key + "_" + moneyKey, _money);
			_g1stFee = GDEDataManager.GetInt(_key + "_" + g1stFeeKey, _g1stFee);
			_g2stFee = GDEDataManager.GetInt(_key + "_" + g2stFeeKey, _g2stFee);
			_g3stFee = GDEDataManager.GetInt(_key + "_" + g3stFeeKey, _g3stFee);
			_MaxFeeRecord = GDEDataManager.GetInt(_key + "_" + MaxFeeRecordKey, _MaxFeeRecord);
			_TimeLeftRewardRatio = GDEDataManager.GetFloat(_key + "_" + TimeLeftRewardRatioKey, _TimeLeftRewardRatio);
			_timeOutComplaintSpeed = GDEDataManager.GetFloat(_key + "_" + timeOutComplaintSpeedKey, _timeOutComplaintSpeed);
			_maxComplaintValue = GDEDataManager.GetFloat(_key + "_" + maxComplaintValueKey, _maxComplaintValue);
			missionTimeList = GDEDataManager.GetFloatList(_key + "_" + missionTimeListKey, missionTimeList);
			missionBaseFeeList = GDEDataManager.GetFloatList(_key + "_" + missionBaseFeeListKey, missionBaseFeeList);
			complaintLevelValues = GDEDataManager.GetFloatList(_key + "_" + complaintLevelValuesKey, complaintLevelValues);
		}
		
		
		public void Reset_isunlcok()
		{
			// Restores the default for this one field, then re-reads only it from the dictionary
			// Get returns. Unlike ResetAll, saved data is not consulted afterwards, and the other
			// fields keep their values.
			GDEDataManager.ResetToDefault(_key, isunlcokKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(isunlcokKey, out _isunlcok);
		}
		
		public void Reset_nowStars()
		{
			GDEDataManager.ResetToDefault(_key, nowStarsKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(nowStarsKey, out _nowStars);
		}
		
		public void Reset_money()
		{
			GDEDataManager.ResetToDefault(_key, moneyKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(moneyKey, out _money);
		}
		
		public void Reset_g1stFee()
		{
			GDEDataManager.ResetToDefault(_key, g1stFeeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(g1stFeeKey, out _g1stFee);
		}
		
		public void Reset_g2stFee()
		{
			GDEDataManager.ResetToDefault(_key, g2stFeeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(g2stFeeKey, out _g2stFee);
		}
		
		public void Reset_g3stFee()
		{
			GDEDataManager.ResetToDefault(_key, g3stFeeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(g3stFeeKey, out _g3stFee);
		}
		
		public void Reset_MaxFeeRecord()
		{
			GDEDataManager.ResetToDefault(_key, MaxFeeRecordKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(MaxFeeRecordKey, out _MaxFeeRecord);
		}
		
		public void Reset_TimeLeftRewardRatio()
		{
			GDEDataManager.ResetToDefault(_key, TimeLeftRewardRatioKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(TimeLeftRewardRatioKey, out _TimeLeftRewardRatio);
		}
		
		public void Reset_timeOutComplaintSpeed()
		{
			GDEDataManager.ResetToDefault(_key, timeOutComplaintSpeedKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(timeOutComplaintSpeedKey, out _timeOutComplaintSpeed);
		}
		
		public void Reset_maxComplaintValue()
		{
			GDEDataManager.ResetToDefault(_key, maxComplaintValueKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(maxComplaintValueKey, out _maxComplaintValue);
		}
		
		public void Reset_missionTimeList()
		{
			GDEDataManager.ResetToDefault(_key, missionTimeListKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloatList(missionTimeListKey, out missionTimeList);
		}
		
		public void Reset_missionBaseFeeList()
		{
			GDEDataManager.ResetToDefault(_key, missionBaseFeeListKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloatList(missionBaseFeeListKey, out missionBaseFeeList);
		}
		
		public void Reset_complaintLevelValues()
		{
			GDEDataManager.ResetToDefault(_key, complaintLevelValuesKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloatList(complaintLevelValuesKey, out complaintLevelValues);
		}
		
		/// <summary>
		/// Clears every saved field, then reloads all of them from the defaults.
		/// </summary>
		public void ResetAll()
		{
			// All thirteen keys are reset before one Get fetches the dictionary for all of them.
			GDEDataManager.ResetToDefault(_key, isunlcokKey);
			GDEDataManager.ResetToDefault(_key, nowStarsKey);
			GDEDataManager.ResetToDefault(_key, moneyKey);
			GDEDataManager.ResetToDefault(_key, g1stFeeKey);
			GDEDataManager.ResetToDefault(_key, g2stFeeKey);
			GDEDataManager.ResetToDefault(_key, g3stFeeKey);
			GDEDataManager.ResetToDefault(_key, MaxFeeRecordKey);
			GDEDataManager.ResetToDefault(_key, TimeLeftRewardRatioKey);
			GDEDataManager.ResetToDefault(_key, timeOutComplaintSpeedKey);
			GDEDataManager.ResetToDefault(_key, maxComplaintValueKey);
			GDEDataManager.ResetToDefault(_key, missionTimeListKey);
			GDEDataManager.ResetToDefault(_key, missionBaseFeeListKey);
			GDEDataManager.ResetToDefault(_key, complaintLevelValuesKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			// Going through LoadFromDict means a null dictionary falls back to saved data, and any
			// saved entry still present is laid over its default.
			LoadFromDict(_key, dict);
		}
	}
}
