/*
 * Keeps the player's current level, coins, chosen car, day-or-night flag and a night brake alpha.
 * These are loaded in two passes and each is saved when it changes. LoadFromDict takes starting
 * values from a dictionary, then LoadFromSavedData overlays saved ones. The setters write a
 * changed value at once. The Reset_ methods and ResetAll restore defaults through GDEDataManager
 * and read them back.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// The player's progress and settings, on the single key "UserData". Each setter writes to saved
	/// data under "UserData_&lt;field&gt;", e.g. money as "UserData_money".
	/// </summary>
	[System.Serializable]
	public class GDEUserDataData : IGDEData
	{
		[SerializeField]
		private int _nowlevel;
		public int nowlevel
		{
			get
			{
				return _nowlevel;
			}
			set
			{
				// Saved at once, and only when the value changes.
				if(_nowlevel != value)
				{
					// With _key "UserData", moving to level 4 saves 4 under "UserData_nowlevel".
					_nowlevel = value;
					GDEDataManager.SetInt(_key + "_" + nowlevelKey, _nowlevel);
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
					GDEDataManager.SetInt(_key + "_" + moneyKey, _money);
				}
			}
		}
		
		[SerializeField]
		private string _nowcar;
		public string nowcar
		{
			get
			{
				return _nowcar;
			}
			set
			{
				// String != compares contents, so assigning an equal string saves nothing;
				// changing between null and a name counts as a change.
				if(_nowcar != value)
				{
					_nowcar = value;
					GDEDataManager.SetString(_key + "_" + nowcarKey, _nowcar);
				}
			}
		}
		
		[SerializeField]
		private bool _isDayTime;
		public bool isDayTime
		{
			get
			{
				return _isDayTime;
			}
			set
			{
				if(_isDayTime != value)
				{
					_isDayTime = value;
					GDEDataManager.SetBool(_key + "_" + isDayTimeKey, _isDayTime);
				}
			}
		}
		
		[SerializeField]
		private float _nightTimeBrakeAlpha;
		public float nightTimeBrakeAlpha
		{
			get
			{
				return _nightTimeBrakeAlpha;
			}
			set
			{
				if(_nightTimeBrakeAlpha != value)
				{
					_nightTimeBrakeAlpha = value;
					GDEDataManager.SetFloat(_key + "_" + nightTimeBrakeAlphaKey, _nightTimeBrakeAlpha);
				}
			}
		}
		
		
		/// <summary>
		/// Field names in the dictionary and saved-data suffixes; moneyKey here is stored as
		/// "UserData_money", apart from any level's money entry.
		/// </summary>
		private static string nowlevelKey = "nowlevel";
		private static string moneyKey = "money";
		private static string nowcarKey = "nowcar";
		private static string isDayTimeKey = "isDayTime";
		private static string nightTimeBrakeAlphaKey = "nightTimeBrakeAlpha";
		
		
		public GDEUserDataData()
		{
			_key = string.Empty;
		}
		
		public GDEUserDataData(string key)
		{
			_key = key;
		}
		
		/// <summary>
		/// Dictionary first, saved data second: a coin count saved as 250 overrides a dictionary
		/// value of 0 because LoadFromSavedData runs last.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			dict.TryGetInt(nowlevelKey, out _nowlevel);
			dict.TryGetInt(moneyKey, out _money);
			dict.TryGetString(nowcarKey, out _nowcar);
			dict.TryGetBool(isDayTimeKey, out _isDayTime);
			dict.TryGetFloat(nightTimeBrakeAlphaKey, out _nightTimeBrakeAlpha);
			LoadFromSavedData(dataKey);
		}
		
		/// <summary>
		/// Each Get receives the current field as its fallback, so a field with no saved entry
		/// keeps its dictionary value.
		/// </summary>
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_nowlevel = GDEDataManager.GetInt(_key + "_" + nowlevelKey, _nowlevel);
			_money = GDEDataManager.GetInt(_key + "_" + moneyKey, _money);
			_nowcar = GDEDataManager.GetString(_key + "_" + nowcarKey, _nowcar);
			_isDayTime = GDEDataManager.GetBool(_key + "_" + isDayTimeKey, _isDayTime);
			_nightTimeBrakeAlpha = GDEDataManager.GetFloat(_key + "_" + nightTimeBrakeAlphaKey, _nightTimeBrakeAlpha);
		}
		
		
		/// <summary>
		/// Only the dictionary is re-read, so this field takes its default while the other fields
		/// keep their current values.
		/// </summary>
		public void Reset_nowlevel()
		{
			GDEDataManager.ResetToDefault(_key, nowlevelKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(nowlevelKey, out _nowlevel);
		}
		
		public void Reset_money()
		{
			GDEDataManager.ResetToDefault(_key, moneyKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(moneyKey, out _money);
		}
		
		public void Reset_nowcar()
		{
			GDEDataManager.ResetToDefault(_key, nowcarKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(nowcarKey, out _nowcar);
		}
		
		public void Reset_isDayTime()
		{
			GDEDataManager.ResetToDefault(_key, isDayTimeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(isDayTimeKey, out _isDayTime);
		}
		
		public void Reset_nightTimeBrakeAlpha()
		{
			GDEDataManager.ResetToDefault(_key, nightTimeBrakeAlphaKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(nightTimeBrakeAlphaKey, out _nightTimeBrakeAlpha);
		}
		
		/// <summary>
		/// Clears every saved field, then reloads all of them from the defaults.
		/// </summary>
		public void ResetAll()
		{
			// Five resets, then one Get and LoadFromDict, which also re-applies any saved entries
			// still present.
			GDEDataManager.ResetToDefault(_key, nowlevelKey);
			GDEDataManager.ResetToDefault(_key, moneyKey);
			GDEDataManager.ResetToDefault(_key, nowcarKey);
			GDEDataManager.ResetToDefault(_key, isDayTimeKey);
			GDEDataManager.ResetToDefault(_key, nightTimeBrakeAlphaKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}
	}
}
