/*
 * Holds one item used by GDECarData for paint and wheel entries: an unlock flag, money, resouce
 * and icon strings and a paint color, each backed by GDEDataManager under _key + "_" + field key.
 * Loading reads a definition dictionary first and then lets saved values override it. Setters save
 * only changed values, and resets restore a field and re-read it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameDataEditor
{
	[System.Serializable]
	public class GDEItemData : IGDEData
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
				// Saves only on change; e.g. with _key "red" the flag is stored as "red_isunlcok".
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
		private string _resouce;
		public string resouce
		{
			get
			{
				return _resouce;
			}
			set
			{
				if(_resouce != value)
				{
					_resouce = value;
					GDEDataManager.SetString(_key + "_" + resouceKey, _resouce);
				}
			}
		}
		
		[SerializeField]
		private string _icon;
		public string icon
		{
			get
			{
				return _icon;
			}
			set
			{
				if(_icon != value)
				{
					_icon = value;
					GDEDataManager.SetString(_key + "_" + iconKey, _icon);
				}
			}
		}
		
		[SerializeField]
		private Color _paintcolor;
		public Color paintcolor
		{
			get
			{
				return _paintcolor;
			}
			set
			{
				if(_paintcolor != value)
				{
					_paintcolor = value;
					GDEDataManager.SetColor(_key + "_" + paintcolorKey, _paintcolor);
				}
			}
		}
		
		
		private static string isunlcokKey = "isunlcok";
		private static string moneyKey = "money";
		private static string resouceKey = "resouce";
		private static string iconKey = "icon";
		private static string paintcolorKey = "paintcolor";
		
		
		/// <summary>
		/// Leaves _key empty, so a load must set it before any setter or reset builds a name from
		/// it.
		/// </summary>
		public GDEItemData()
		{
			_key = string.Empty;
		}
		
		public GDEItemData(string key)
		{
			_key = key;
		}
		
		/// <summary>
		/// Two passes, as in the car class: dict values first, then LoadFromSavedData with those as
		/// fallbacks. A null dict uses saved data alone.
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
			dict.TryGetString(resouceKey, out _resouce);
			dict.TryGetString(iconKey, out _icon);
			dict.TryGetColor(paintcolorKey, out _paintcolor);
			LoadFromSavedData(dataKey);
		}
		
		/// <summary>
		/// Each saved value wins over the current field, which serves as the default when nothing
		/// is saved under that name.
		/// </summary>
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_isunlcok = GDEDataManager.GetBool(_key + "_" + isunlcokKey, _isunlcok);
			_money = GDEDataManager.GetInt(_key + "_" + moneyKey, _money);
			_resouce = GDEDataManager.GetString(_key + "_" + resouceKey, _resouce);
			_icon = GDEDataManager.GetString(_key + "_" + iconKey, _icon);
			_paintcolor = GDEDataManager.GetColor(_key + "_" + paintcolorKey, _paintcolor);
		}
		
		
		/// <summary>
		/// Resets the field, then reads it back from the dictionary returned by Get, bypassing the
		/// setter.
		/// </summary>
		public void Reset_isunlcok()
		{
			GDEDataManager.ResetToDefault(_key, isunlcokKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(isunlcokKey, out _isunlcok);
		}
		
		public void Reset_money()
		{
			GDEDataManager.ResetToDefault(_key, moneyKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(moneyKey, out _money);
		}
		
		public void Reset_resouce()
		{
			GDEDataManager.ResetToDefault(_key, resouceKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(resouceKey, out _resouce);
		}
		
		public void Reset_icon()
		{
			GDEDataManager.ResetToDefault(_key, iconKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(iconKey, out _icon);
		}
		
		public void Reset_paintcolor()
		{
			GDEDataManager.ResetToDefault(_key, paintcolorKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetColor(paintcolorKey, out _paintcolor);
		}
		
		/// <summary>
		/// Resets all five fields, then reloads them through LoadFromDict. GDECarData's nested
		/// resets call this for the selected items and for every list item.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, isunlcokKey);
			GDEDataManager.ResetToDefault(_key, moneyKey);
			GDEDataManager.ResetToDefault(_key, resouceKey);
			GDEDataManager.ResetToDefault(_key, iconKey);
			GDEDataManager.ResetToDefault(_key, paintcolorKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}
	}
}
