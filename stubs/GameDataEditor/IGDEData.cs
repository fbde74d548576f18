// Stand-in for the Game Data Editor runtime (GameDataEditor): base class of the generated data classes.
using System.Collections.Generic;

namespace GameDataEditor
{
    public abstract class IGDEData
    {
        protected string _key;
        public string Key { get { return _key; } }

        public abstract void LoadFromDict(string dataKey, Dictionary<string, object> dict);
        public abstract void LoadFromSavedData(string dataKey);

        // Each read builds a new object, so two reads of one item are equal by type and key (List.Remove relies on it).
        public override bool Equals(object other)
        {
            IGDEData data = other as IGDEData;
            return data != null && data.GetType() == GetType() && data._key == _key;
        }

        public override int GetHashCode() { return _key == null ? 0 : _key.GetHashCode(); }
    }
}
