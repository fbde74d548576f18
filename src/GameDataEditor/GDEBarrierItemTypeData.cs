/*
 * Holds one barrier item type's two flags and three floats under the instance key _key.
 * LoadFromDict copies values from a dictionary and then calls LoadFromSavedData, which asks
 * GDEDataManager for each field under a key built as _key + "_" + field name, passing the current
 * value as the fallback. Setters write changes to GDEDataManager under that same key. The reset
 * methods call ResetToDefault and then reread fields from the dictionary that GDEDataManager.Get
 * returns. The key must be set, by the string constructor or a load, before setters or resets
 * build their keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameDataEditor;


namespace GameDataEditor
{
	[System.SerializableAttribute]
	public class GDEBarrierItemTypeData : IGDEData
	{
	
		[SerializeField]
		private bool _StaticFlag;
		
		[SerializeField]
		private bool _destoryFlag;
		
		[SerializeField]
		private float _complaintValue;
		
		[SerializeField]
		private float _minRelativeVelocity;
		
		[SerializeField]
		private float _destoryDelay;
		
	
		public GDEBarrierItemTypeData() 
		{ 
			_key = string.Empty;
		}
		
		public GDEBarrierItemTypeData(string key) 
		{ 
			_key = key;
		}
		
		
	// Keys
		private static string StaticFlagKey = "StaticFlag";
		/// <summary>
		/// Each name is both the dictionary key read in LoadFromDict and the suffix of the
		/// GDEDataManager key: with _key "Wall", destoryFlag goes under "Wall_destoryFlag".
		/// </summary>
		private static string destoryFlagKey = "destoryFlag";
		private static string complaintValueKey = "complaintValue";
		private static string minRelativeVelocityKey = "minRelativeVelocity";
		private static string destoryDelayKey = "destoryDelay";
	
		public bool StaticFlag
		{
			get { return _StaticFlag; }
			set
			{
				// Writes only on an actual change, so assigning the current value makes no
				// GDEDataManager call; every property below follows the same pattern.
				if (_StaticFlag != value)
				{
					_StaticFlag = value;
					GDEDataManager.SetBool(_key + "_" + StaticFlagKey, _StaticFlag);
				}
			}
		}
		
		public bool destoryFlag
		{
			get { return _destoryFlag; }
			set
			{
				if (_destoryFlag != value)
				{
					_destoryFlag = value;
					GDEDataManager.SetBool(_key + "_" + destoryFlagKey, _destoryFlag);
				}
			}
		}
		
		public float complaintValue
		{
			get { return _complaintValue; }
			set
			{
				if (_complaintValue != value)
				{
					_complaintValue = value;
					GDEDataManager.SetFloat(_key + "_" + complaintValueKey, _complaintValue);
				}
			}
		}
		
		public float minRelativeVelocity
		{
			get { return _minRelativeVelocity; }
			set
			{
				if (_minRelativeVelocity != value)
				{
					_minRelativeVelocity = value;
					GDEDataManager.SetFloat(_key + "_" + minRelativeVelocityKey, _minRelativeVelocity);
				}
			}
		}
		
		public float destoryDelay
		{
			get { return _destoryDelay; }
			set
			{
				if (_destoryDelay != value)
				{
					_destoryDelay = value;
					GDEDataManager.SetFloat(_key + "_" + destoryDelayKey, _destoryDelay);
				}
			}
		}
		
		/// <summary>
		/// Sets the key first, so the saved-data lookups that follow build their keys from dataKey.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string,object> dict)
		{
			_key = dataKey;
			
			// With no dictionary, the fields keep their current values, and those act as the
			// fallbacks for the saved lookups.
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}

			// A name missing from dict goes through TryGetBool or TryGetFloat, with whatever those
			// helpers place in the out field.
			dict.TryGetBool(StaticFlagKey, out _StaticFlag);

			dict.TryGetBool(destoryFlagKey, out _destoryFlag);

			dict.TryGetFloat(complaintValueKey, out _complaintValue);

			dict.TryGetFloat(minRelativeVelocityKey, out _minRelativeVelocity);

			dict.TryGetFloat(destoryDelayKey, out _destoryDelay);

			
			// Must run after the dictionary reads: the dictionary values become the fallback
			// arguments of the getters, so whatever the getters return replaces them.
			LoadFromSavedData(dataKey);
		}

		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;

			// Each field is passed as its own default, so it ends up as whatever GetBool or
			// GetFloat returns for the composed key.
			_StaticFlag = GDEDataManager.GetBool(_key + "_" + StaticFlagKey, _StaticFlag);

			_destoryFlag = GDEDataManager.GetBool(_key + "_" + destoryFlagKey, _destoryFlag);

			_complaintValue = GDEDataManager.GetFloat(_key + "_" + complaintValueKey, _complaintValue);

			_minRelativeVelocity = GDEDataManager.GetFloat(_key + "_" + minRelativeVelocityKey, _minRelativeVelocity);

			_destoryDelay = GDEDataManager.GetFloat(_key + "_" + destoryDelayKey, _destoryDelay);

		}
		
		public void Reset_StaticFlag()
		{
			// Resets only this field's stored entry, then rereads only this field from the fetched
			// dictionary; the other four fields keep their in-memory values.
			GDEDataManager.ResetToDefault(_key, StaticFlagKey);
			
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			
			dict.TryGetBool(StaticFlagKey, out _StaticFlag);
		}

		
		public void Reset_destoryFlag()
		{
			GDEDataManager.ResetToDefault(_key, destoryFlagKey);
			
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			
			dict.TryGetBool(destoryFlagKey, out _destoryFlag);
		}

		
		public void Reset_complaintValue()
		{
			GDEDataManager.ResetToDefault(_key, complaintValueKey);
			
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			
			dict.TryGetFloat(complaintValueKey, out _complaintValue);
		}

		
		public void Reset_minRelativeVelocity()
		{
			GDEDataManager.ResetToDefault(_key, minRelativeVelocityKey);
			
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			
			dict.TryGetFloat(minRelativeVelocityKey, out _minRelativeVelocity);
		}

		
		public void Reset_destoryDelay()
		{
			GDEDataManager.ResetToDefault(_key, destoryDelayKey);
			
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			
			dict.TryGetFloat(destoryDelayKey, out _destoryDelay);
		}

		
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, complaintValueKey);
			GDEDataManager.ResetToDefault(_key, StaticFlagKey);
			GDEDataManager.ResetToDefault(_key, minRelativeVelocityKey);
			GDEDataManager.ResetToDefault(_key, destoryFlagKey);
			GDEDataManager.ResetToDefault(_key, destoryDelayKey);
			
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			
			// Reloading through LoadFromDict rereads all five fields, dictionary first and then
			// the saved lookups, in the same order as a normal load.
			LoadFromDict(_key, dict);
		}
		

	}
}
