using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// Things that happened once (a view opened, a dialog shown), kept across runs.
    /// </summary>
    public class Flags
    {
        [JsonProperty] private List<Flag> set = new List<Flag>();

        internal static string FilePath => Application.persistentDataPath + "/Flags.json";

        public bool FlagState(Flag flag)
        {
            return set.Contains(flag);
        }

        public void SetFlagState(Flag flag)
        {
            if (!set.Contains(flag))
                set.Add(flag);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this));
        }
    }
}
