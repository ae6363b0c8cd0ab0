/*
 * Indexes the list of character rows for lookup. It builds dictionaries keyed by modelId and sorts
 * the modelIds into one list per quality level. Init must run before any of the lookups are read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class MissionConfig
    {
        [HideInInspector]
        public GameMode currentGameMode;
    }
    /// <summary>
    /// 角色数据文件.
    /// </summary>
    [System.Serializable]
    public class CharacterDataConfig
    {
        /// <summary>
        /// 品质的种类的数量.
        /// </summary>
        private const int MAX_QUALITY_LENGTH = 4;

        [HideInInspector]
        public Dictionary<string, CharacterData> characterDataDictionary;
        [HideInInspector]
        public Dictionary<string, CharacterData> opponentDataDictionary;
        public List<CharacterData> characterDataModelList;
        public Dictionary<string, CharacterData> characterDataModelDictionary;
        public List<List<string>> characterQualityList;
        public void Init()
        {
             // Both dictionaries are built from the same list and share its row objects. A
             // repeated or null modelId makes ToDictionary throw.
             characterDataModelDictionary = characterDataModelList.ToDictionary(cd => cd.modelId, cd => cd);
             opponentDataDictionary = characterDataModelList.ToDictionary(cd => cd.modelId, cd => cd);

            // Starts empty here and is not filled by Init.
            characterDataDictionary = new Dictionary<string, CharacterData>();
            characterQualityList = new List<List<string>>();

            // Pre-creates one list for each of the four quality levels so the loop below can index
            // straight into it.
            for (int i = 0; i < MAX_QUALITY_LENGTH; i++)
            {
                characterQualityList.Add(new List<string>());
            }
            for (int i = 0; i < characterDataModelList.Count; i++)
            {
                CharacterData characterData = characterDataModelList[i];
                // A quality outside 0 to 3 throws an out-of-range exception.
                characterQualityList[characterData.quality].Add(characterData.modelId);
            }

        }
    }
}
