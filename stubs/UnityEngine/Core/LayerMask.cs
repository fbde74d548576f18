// Stand-in for the Unity engine (UnityEngine): LayerMask, with the layer names of ProjectSettings/Layers.txt.
using System;
using System.IO;

namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;
        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

        static string[] names;
        // Lines "index name" from <app>/ProjectSettings/Layers.txt, read once.
        static string[] Names
        {
            get
            {
                if (names != null) return names;
                var n = new string[32];
                string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
                // With no such file every layer is unnamed, so NameToLayer("Default") gives -1
                // here, while Unity always names its built-in layers, Default being 0.
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] p = line.Trim().Split(new[] { ' ' }, 2);
                        int i;
                        if (p.Length == 2 && int.TryParse(p[0], out i) && i >= 0 && i < 32) n[i] = p[1].Trim();
                    }
                return names = n;
            }
        }

        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? Names[layer] ?? "" : ""; }
    }
}
