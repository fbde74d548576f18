/*
 * Holds one car entry in fields backed by GDEDataManager; LoadFromDict or LoadFromSavedData fills
 * them, and each property setter writes a changed value back under the name _key + "_" + field
 * key. LoadFromDict takes values from a definition dictionary and then lets saved values override
 * them, so _key must be set by a constructor or a load before setters or resets run. The selected
 * paint and wheel and the two lists hold GDEItemData entries, and the single selections are found
 * through a key string in the dictionary. Reset methods restore a field and re-read it, and
 * ResetAll does this for every field and nested item.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// Values set in code persist only through the properties and the two Set_ list methods; the
	/// public lists can be changed without anything being saved.
	/// </summary>
	[System.Serializable]
	public class GDECarData : IGDEData
	{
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
				// The write happens only when the value changes, so assigning the current value
				// stores nothing; with _key "car1" the saved name is "car1_isunlcok".
				if(_isunlcok != value)
				{
					_isunlcok = value;
					GDEDataManager.SetBool(_key + "_" + isunlcokKey, _isunlcok);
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
		private int _currentLevel;
		public int currentLevel
		{
			get
			{
				return _currentLevel;
			}
			set
			{
				if(_currentLevel != value)
				{
					_currentLevel = value;
					GDEDataManager.SetInt(_key + "_" + currentLevelKey, _currentLevel);
				}
			}
		}
		
		[SerializeField]
		private int _maxLevel;
		public int maxLevel
		{
			get
			{
				return _maxLevel;
			}
			set
			{
				if(_maxLevel != value)
				{
					_maxLevel = value;
					GDEDataManager.SetInt(_key + "_" + maxLevelKey, _maxLevel);
				}
			}
		}
		
		[SerializeField]
		private int _upgradeMoney;
		public int upgradeMoney
		{
			get
			{
				return _upgradeMoney;
			}
			set
			{
				if(_upgradeMoney != value)
				{
					_upgradeMoney = value;
					GDEDataManager.SetInt(_key + "_" + upgradeMoneyKey, _upgradeMoney);
				}
			}
		}
		
		[SerializeField]
		private float _maxSpeed;
		public float maxSpeed
		{
			get
			{
				return _maxSpeed;
			}
			set
			{
				// Floats are compared exactly here, so even a tiny difference counts as a change
				// and is saved.
				if(_maxSpeed != value)
				{
					_maxSpeed = value;
					GDEDataManager.SetFloat(_key + "_" + maxSpeedKey, _maxSpeed);
				}
			}
		}
		
		[SerializeField]
		private float _speedAdd;
		public float speedAdd
		{
			get
			{
				return _speedAdd;
			}
			set
			{
				if(_speedAdd != value)
				{
					_speedAdd = value;
					GDEDataManager.SetFloat(_key + "_" + speedAddKey, _speedAdd);
				}
			}
		}
		
		[SerializeField]
		private float _maxHanding;
		public float maxHanding
		{
			get
			{
				return _maxHanding;
			}
			set
			{
				if(_maxHanding != value)
				{
					_maxHanding = value;
					GDEDataManager.SetFloat(_key + "_" + maxHandingKey, _maxHanding);
				}
			}
		}
		
		[SerializeField]
		private float _handingAdd;
		public float handingAdd
		{
			get
			{
				return _handingAdd;
			}
			set
			{
				if(_handingAdd != value)
				{
					_handingAdd = value;
					GDEDataManager.SetFloat(_key + "_" + handingAddKey, _handingAdd);
				}
			}
		}
		
		[SerializeField]
		private float _fullyUpgradePrice;
		public float fullyUpgradePrice
		{
			get
			{
				return _fullyUpgradePrice;
			}
			set
			{
				if(_fullyUpgradePrice != value)
				{
					_fullyUpgradePrice = value;
					GDEDataManager.SetFloat(_key + "_" + fullyUpgradePriceKey, _fullyUpgradePrice);
				}
			}
		}
		
		[SerializeField]
		private string _toshow;
		public string toshow
		{
			get
			{
				return _toshow;
			}
			set
			{
				if(_toshow != value)
				{
					_toshow = value;
					GDEDataManager.SetString(_key + "_" + toshowKey, _toshow);
				}
			}
		}
		
		[SerializeField]
		private string _payKey;
		public string payKey
		{
			get
			{
				return _payKey;
			}
			set
			{
				if(_payKey != value)
				{
					_payKey = value;
					GDEDataManager.SetString(_key + "_" + payKeyKey, _payKey);
				}
			}
		}
		
		[SerializeField]
		private string _realmoney;
		public string realmoney
		{
			get
			{
				return _realmoney;
			}
			set
			{
				if(_realmoney != value)
				{
					_realmoney = value;
					GDEDataManager.SetString(_key + "_" + realmoneyKey, _realmoney);
				}
			}
		}
		
		[SerializeField]
		private string _fullyUpgradePurchaseID;
		public string fullyUpgradePurchaseID
		{
			get
			{
				return _fullyUpgradePurchaseID;
			}
			set
			{
				if(_fullyUpgradePurchaseID != value)
				{
					_fullyUpgradePurchaseID = value;
					GDEDataManager.SetString(_key + "_" + fullyUpgradePurchaseIDKey, _fullyUpgradePurchaseID);
				}
			}
		}
		
		[SerializeField]
		private GDEItemData _nowpaint;
		public GDEItemData nowpaint
		{
			get
			{
				return _nowpaint;
			}
			set
			{
				// The item object itself is handed to SetCustom under this car's name (e.g.
				// "car1_nowpaint"), not under the item's own key.
				if(_nowpaint != value)
				{
					_nowpaint = value;
					GDEDataManager.SetCustom<GDEItemData>(_key + "_" + nowpaintKey, _nowpaint);
				}
			}
		}
		
		[SerializeField]
		private GDEItemData _nowwheel;
		public GDEItemData nowwheel
		{
			get
			{
				return _nowwheel;
			}
			set
			{
				if(_nowwheel != value)
				{
					_nowwheel = value;
					GDEDataManager.SetCustom<GDEItemData>(_key + "_" + nowwheelKey, _nowwheel);
				}
			}
		}
		
		/// <summary>
		/// This list has no setter hook: adding, removing or replacing items changes only memory
		/// until Set_paint_list is called.
		/// </summary>
		public List<GDEItemData> paint_list;
		/// <summary>
		/// Saves the whole current paint_list under _key + "_paint_list"; call it after each change
		/// to the list.
		/// </summary>
		public void Set_paint_list()
		{
			GDEDataManager.SetCustomList<GDEItemData>(_key + "_" + paint_listKey, paint_list);
		}
		public List<GDEItemData> wheel_list;
		/// <summary>
		/// Same as Set_paint_list, for wheel_list under _key + "_wheel_list".
		/// </summary>
		public void Set_wheel_list()
		{
			GDEDataManager.SetCustomList<GDEItemData>(_key + "_" + wheel_listKey, wheel_list);
		}
		
		/// <summary>
		/// Each of these names is used both as a key into the definition dictionary and as the
		/// suffix of the saved name, so renaming one changes both lookups.
		/// </summary>
		private static string isunlcokKey = "isunlcok";
		private static string moneyKey = "money";
		private static string currentLevelKey = "currentLevel";
		private static string maxLevelKey = "maxLevel";
		private static string upgradeMoneyKey = "upgradeMoney";
		private static string maxSpeedKey = "maxSpeed";
		private static string speedAddKey = "speedAdd";
		private static string maxHandingKey = "maxHanding";
		private static string handingAddKey = "handingAdd";
		private static string fullyUpgradePriceKey = "fullyUpgradePrice";
		private static string toshowKey = "toshow";
		private static string payKeyKey = "payKey";
		private static string realmoneyKey = "realmoney";
		private static string fullyUpgradePurchaseIDKey = "fullyUpgradePurchaseID";
		private static string nowpaintKey = "nowpaint";
		private static string nowwheelKey = "nowwheel";
		private static string paint_listKey = "paint_list";
		private static string wheel_listKey = "wheel_list";
		
		
		/// <summary>
		/// Leaves _key empty, so a load must set it before setters or resets use it to build names.
		/// </summary>
		public GDECarData()
		{
			_key = string.Empty;
		}
		
		public GDECarData(string key)
		{
			_key = key;
		}
		
		/// <summary>
		/// Fills the fields in two passes: first from dict, then through LoadFromSavedData, which
		/// passes each dict value as the fallback, so a saved value wins and a missing one keeps
		/// the dict value. A null dict skips the first pass entirely. The selected paint and wheel
		/// are read as key strings and resolved through GDEDataManager.DataDictionary, while the
		/// lists are read from dict directly.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			dict.TryGetBool(isunlcokKey, out _isunlcok);
			dict.TryGetInt(moneyKey, out _money);
			dict.TryGetInt(currentLevelKey, out _currentLevel);
			dict.TryGetInt(maxLevelKey, out _maxLevel);
			dict.TryGetInt(upgradeMoneyKey, out _upgradeMoney);
			dict.TryGetFloat(maxSpeedKey, out _maxSpeed);
			dict.TryGetFloat(speedAddKey, out _speedAdd);
			dict.TryGetFloat(maxHandingKey, out _maxHanding);
			dict.TryGetFloat(handingAddKey, out _handingAdd);
			dict.TryGetFloat(fullyUpgradePriceKey, out _fullyUpgradePrice);
			dict.TryGetString(toshowKey, out _toshow);
			dict.TryGetString(payKeyKey, out _payKey);
			dict.TryGetString(realmoneyKey, out _realmoney);
			dict.TryGetString(fullyUpgradePurchaseIDKey, out _fullyUpgradePurchaseID);
			// The car's entry stores only the key of the chosen item; the item object itself comes
			// from the shared DataDictionary.
			string nowpaintOtherKey;
			dict.TryGetString(nowpaintKey, out nowpaintOtherKey);
			GDEDataManager.DataDictionary.TryGetCustom<GDEItemData>(nowpaintOtherKey, out _nowpaint);
			string nowwheelOtherKey;
			dict.TryGetString(nowwheelKey, out nowwheelOtherKey);
			GDEDataManager.DataDictionary.TryGetCustom<GDEItemData>(nowwheelOtherKey, out _nowwheel);
			dict.TryGetCustomList<GDEItemData>(paint_listKey, out paint_list);
			dict.TryGetCustomList<GDEItemData>(wheel_listKey, out wheel_list);
			// Runs last so saved values override the definition values read above.
			LoadFromSavedData(dataKey);
		}
		
		/// <summary>
		/// Reads each saved value under _key + "_" + field key, with the current field as the
		/// default; e.g. with key "car1" and no saved "car1_money", _money stays unchanged. Called
		/// on its own, it therefore relies on the fields already holding usable defaults.
		/// </summary>
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_isunlcok = GDEDataManager.GetBool(_key + "_" + isunlcokKey, _isunlcok);
			_money = GDEDataManager.GetInt(_key + "_" + moneyKey, _money);
			_currentLevel = GDEDataManager.GetInt(_key + "_" + currentLevelKey, _currentLevel);
			_maxLevel = GDEDataManager.GetInt(_key + "_" + maxLevelKey, _maxLevel);
			_upgradeMoney = GDEDataManager.GetInt(_key + "_" + upgradeMoneyKey, _upgradeMoney);
			_maxSpeed = GDEDataManager.GetFloat(_key + "_" + maxSpeedKey, _maxSpeed);
			_speedAdd = GDEDataManager.GetFloat(_key + "_" + speedAddKey, _speedAdd);
			_maxHanding = GDEDataManager.GetFloat(_key + "_" + maxHandingKey, _maxHanding);
			_handingAdd = GDEDataManager.GetFloat(_key + "_" + handingAddKey, _handingAdd);
			_fullyUpgradePrice = GDEDataManager.GetFloat(_key + "_" + fullyUpgradePriceKey, _fullyUpgradePrice);
			_toshow = GDEDataManager.GetString(_key + "_" + toshowKey, _toshow);
			_payKey = GDEDataManager.GetString(_key + "_" + payKeyKey, _payKey);
			_realmoney = GDEDataManager.GetString(_key + "_" + realmoneyKey, _realmoney);
			_fullyUpgradePurchaseID = GDEDataManager.GetString(_key + "_" + fullyUpgradePurchaseIDKey, _fullyUpgradePurchaseID);
			// The nested items and lists come back through GetCustom and GetCustomList under this
			// car's names, with the dictionary-resolved values as the fallback.
			_nowpaint = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + nowpaintKey, _nowpaint);
			_nowwheel = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + nowwheelKey, _nowwheel);
			paint_list = GDEDataManager.GetCustomList<GDEItemData>(_key + "_" + paint_listKey, paint_list);
			wheel_list = GDEDataManager.GetCustomList<GDEItemData>(_key + "_" + wheel_listKey, wheel_list);
		}
		
		
		/// <summary>
		/// Calls ResetToDefault for this field, then re-reads it straight from the dictionary
		/// GDEDataManager.Get returns, assigning the backing field directly so the setter does not
		/// write it back.
		/// </summary>
		public void Reset_isunlcok()
		{
			GDEDataManager.ResetToDefault(_key, isunlcokKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(isunlcokKey, out _isunlcok);
		}
		
		/// <summary>
		/// Every scalar Reset_ method below follows the same reset-then-reread pattern for its own
		/// key.
		/// </summary>
		public void Reset_money()
		{
			GDEDataManager.ResetToDefault(_key, moneyKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(moneyKey, out _money);
		}
		
		public void Reset_currentLevel()
		{
			GDEDataManager.ResetToDefault(_key, currentLevelKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(currentLevelKey, out _currentLevel);
		}
		
		public void Reset_maxLevel()
		{
			GDEDataManager.ResetToDefault(_key, maxLevelKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(maxLevelKey, out _maxLevel);
		}
		
		public void Reset_upgradeMoney()
		{
			GDEDataManager.ResetToDefault(_key, upgradeMoneyKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(upgradeMoneyKey, out _upgradeMoney);
		}
		
		public void Reset_maxSpeed()
		{
			GDEDataManager.ResetToDefault(_key, maxSpeedKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(maxSpeedKey, out _maxSpeed);
		}
		
		public void Reset_speedAdd()
		{
			GDEDataManager.ResetToDefault(_key, speedAddKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(speedAddKey, out _speedAdd);
		}
		
		public void Reset_maxHanding()
		{
			GDEDataManager.ResetToDefault(_key, maxHandingKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(maxHandingKey, out _maxHanding);
		}
		
		public void Reset_handingAdd()
		{
			GDEDataManager.ResetToDefault(_key, handingAddKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(handingAddKey, out _handingAdd);
		}
		
		public void Reset_fullyUpgradePrice()
		{
			GDEDataManager.ResetToDefault(_key, fullyUpgradePriceKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(fullyUpgradePriceKey, out _fullyUpgradePrice);
		}
		
		public void Reset_toshow()
		{
			GDEDataManager.ResetToDefault(_key, toshowKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(toshowKey, out _toshow);
		}
		
		public void Reset_payKey()
		{
			GDEDataManager.ResetToDefault(_key, payKeyKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(payKeyKey, out _payKey);
		}
		
		public void Reset_realmoney()
		{
			GDEDataManager.ResetToDefault(_key, realmoneyKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(realmoneyKey, out _realmoney);
		}
		
		public void Reset_fullyUpgradePurchaseID()
		{
			GDEDataManager.ResetToDefault(_key, fullyUpgradePurchaseIDKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(fullyUpgradePurchaseIDKey, out _fullyUpgradePurchaseID);
		}
		
		/// <summary>
		/// Resets the selection in three steps: the item key from the dictionary is resolved
		/// through DataDictionary, GetCustom then prefers an item saved under this car's name, and
		/// assigning through the property saves the result if it differs. Finally the chosen item's
		/// own fields are reset with its ResetAll.
		/// </summary>
		public void Reset_nowpaint()
		{
			GDEDataManager.ResetToDefault(_key, nowpaintKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			string otherKey;
			dict.TryGetString(nowpaintKey, out otherKey);
			GDEDataManager.DataDictionary.TryGetCustom<GDEItemData>(otherKey, out _nowpaint);
			// Goes through the setter rather than the field, so a changed selection is written
			// back under this car's name.
			nowpaint = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + nowpaintKey, _nowpaint);
			nowpaint.ResetAll();
		}
		
		public void Reset_nowwheel()
		{
			GDEDataManager.ResetToDefault(_key, nowwheelKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			string otherKey;
			dict.TryGetString(nowwheelKey, out otherKey);
			GDEDataManager.DataDictionary.TryGetCustom<GDEItemData>(otherKey, out _nowwheel);
			nowwheel = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + nowwheelKey, _nowwheel);
			nowwheel.ResetAll();
		}
		
		/// <summary>
		/// Reloads the list from the dictionary, lets GetCustomList return a saved list in its
		/// place, then resets every item in the resulting list.
		/// </summary>
		public void Reset_paint_list()
		{
			GDEDataManager.ResetToDefault(_key, paint_listKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetCustomList<GDEItemData>(paint_listKey, out paint_list);
			paint_list = GDEDataManager.GetCustomList<GDEItemData>(_key + "_" + paint_listKey, paint_list);
			paint_list.ForEach(x => x.ResetAll());
		}
		
		public void Reset_wheel_list()
		{
			GDEDataManager.ResetToDefault(_key, wheel_listKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetCustomList<GDEItemData>(wheel_listKey, out wheel_list);
			wheel_list = GDEDataManager.GetCustomList<GDEItemData>(_key + "_" + wheel_listKey, wheel_list);
			wheel_list.ForEach(x => x.ResetAll());
		}
		
		/// <summary>
		/// Calls ResetToDefault for every field key, then runs the four nested resets so the
		/// selected items and all list items are reset too. It ends by reloading all fields through
		/// LoadFromDict, which also reapplies any values still found in saved data.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, isunlcokKey);
			GDEDataManager.ResetToDefault(_key, moneyKey);
			GDEDataManager.ResetToDefault(_key, nowpaintKey);
			GDEDataManager.ResetToDefault(_key, nowwheelKey);
			GDEDataManager.ResetToDefault(_key, toshowKey);
			GDEDataManager.ResetToDefault(_key, paint_listKey);
			GDEDataManager.ResetToDefault(_key, wheel_listKey);
			GDEDataManager.ResetToDefault(_key, payKeyKey);
			GDEDataManager.ResetToDefault(_key, realmoneyKey);
			GDEDataManager.ResetToDefault(_key, maxSpeedKey);
			GDEDataManager.ResetToDefault(_key, speedAddKey);
			GDEDataManager.ResetToDefault(_key, maxHandingKey);
			GDEDataManager.ResetToDefault(_key, handingAddKey);
			GDEDataManager.ResetToDefault(_key, currentLevelKey);
			GDEDataManager.ResetToDefault(_key, maxLevelKey);
			GDEDataManager.ResetToDefault(_key, upgradeMoneyKey);
			GDEDataManager.ResetToDefault(_key, fullyUpgradePriceKey);
			GDEDataManager.ResetToDefault(_key, fullyUpgradePurchaseIDKey);
			// These run after the key resets so that they read the already reset selections and
			// lists.
			Reset_nowpaint();
			Reset_nowwheel();
			Reset_paint_list();
			Reset_wheel_list();
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}
	}
}
