using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace BrivaRix.CallaVik.WordJumblePlaySDK
{
    /// <summary>
    /// One level in play: the board (a JumblePlay), its theme clue and its bonus words.
    /// </summary>
    public class LevelInfo
    {
        private JumblePlay jumblePlay;
        // The level config the board was dealt from.
        private NewLevel levelConfig;
        private int levelId;
        private bool themeShow;
        // True once a map was handed out since the last move. JumblePlay leaves
        // IndexOfSameStateCardArray set after a solve or super hint, and the view replays the
        // pop while it is not -1, so the marks are cleared when the next move starts or when a
        // map is handed out a second time.
        private bool marksHandedOut;

        /// <summary>
        /// Deals the level from its config; a level with no config leaves an empty board.
        /// </summary>
        public void Init(int levelId)
        {
            this.levelId = levelId;
            themeShow = false;
            marksHandedOut = false;
            jumblePlay = null;
            levelConfig = null;
            NewLevel config = JumbleConfigMgr.Instance.GetLevel(levelId);
            if (config == null)
            {
                Debug.Log("LevelInfo: no config for level " + levelId);
                return;
            }
            levelConfig = config;

            JumblePlay.JumbleInitData initData = new JumblePlay.JumbleInitData();
            for (int i = 0, length = levelConfig.Words.Count; i < length; i++)
            {
                string word = levelConfig.Words[i];
                initData.WordInfo.Add(new WordShowInfo { WordInfo = word });
                initData.LevelInfoBaseData.WordLength.Add(word.Length);
            }
            initData.LevelInfoBaseData.LockWordIndex.AddRange(levelConfig.LockWordIndex);
            initData.LevelInfoBaseData.LockRandomType = levelConfig.LockRandomType;
            initData.InitMapInfo.AddRange(levelConfig.InitMapInfo);

            jumblePlay = new JumblePlay();
            jumblePlay.Init(initData);
        }

        public int GetLevelId()
        {
            return levelId;
        }

        public bool GameFinish()
        {
            return jumblePlay != null && jumblePlay.GameFinish();
        }

        public string GetTheme()
        {
            return levelConfig != null ? levelConfig.Theme : string.Empty;
        }

        /// <summary>
        /// The theme as it shows now: every letter is '_' until the clue is revealed.
        /// </summary>
        public string GetNowTheme()
        {
            return themeShow ? GetTheme() : MaskTheme(GetTheme());
        }

        public bool GetThemeState()
        {
            return themeShow;
        }

        /// <summary>
        /// Reveals the theme. Returns true only if something was hidden.
        /// </summary>
        public bool Clue()
        {
            string theme = GetTheme();
            if (themeShow || MaskTheme(theme) == theme)
            {
                return false;
            }
            themeShow = true;
            return true;
        }

        public List<WordShowInfo> GetAllAnswer()
        {
            return jumblePlay != null ? jumblePlay.AllAnswer : new List<WordShowInfo>();
        }

        /// <summary>
        /// The live cards by row, bottom row first.
        /// </summary>
        public List<List<WordData>> GetInitMap()
        {
            if (jumblePlay == null)
            {
                return new List<List<WordData>>();
            }
            HandOutMarks();
            return jumblePlay.GetWordMap();
        }

        /// <summary>
        /// The live cards in one list (not in slot order).
        /// </summary>
        public List<WordData> GetRefreshMap()
        {
            if (jumblePlay == null)
            {
                return new List<WordData>();
            }
            HandOutMarks();
            return jumblePlay.GetWordMapNormal();
        }

        /// <summary>
        /// Swaps two cards; true if a word was solved.
        /// </summary>
        public bool UseKey(List<int> keys)
        {
            if (jumblePlay == null || keys == null)
            {
                return false;
            }
            StartMove();
            return jumblePlay.UseKey(keys);
        }

        /// <summary>
        /// Marks a hint pair and returns its two ids, or null when there is no hint to give.
        /// </summary>
        public List<int> Hint()
        {
            if (jumblePlay == null)
            {
                return null;
            }
            StartMove();
            return RunHint(jumblePlay.Hint);
        }

        /// <summary>
        /// Marks the super hint on the top open row and returns the marked ids, or null when
        /// there is none to give.
        /// </summary>
        public List<int> SuperHint()
        {
            if (jumblePlay == null)
            {
                return null;
            }
            StartMove();
            return RunHint(jumblePlay.SuperHint);
        }

        public bool OwnSuperHint()
        {
            return jumblePlay != null && jumblePlay.OwnSuperHint();
        }

        public void Shuffle()
        {
            if (jumblePlay == null)
            {
                return;
            }
            StartMove();
            jumblePlay.Shuffle();
        }

        /// <summary>
        /// Checks the rows touched by a swap for bonus words. A new one is counted by ExtraMgr and
        /// its cards in mapCopy become Extra; a known one only colours its row (EffectOnly).
        /// </summary>
        public ExtraInfoData GetExtraState(List<int> keys, List<WordCellPlayData> mapCopy)
        {
            ExtraInfoData result = new ExtraInfoData
            {
                State = ExtraState.Error, Map = mapCopy ?? new List<WordCellPlayData>()
            };
            if (jumblePlay == null || keys == null)
            {
                return result;
            }
            bool foundNew = false;
            bool foundKnown = false;
            List<int> checkedRows = new List<int>();
            List<WordData> liveMap = jumblePlay.GetWordMapNormal();
            for (int i = 0, length = keys.Count; i < length; i++)
            {
                int key = keys[i];
                WordData card = liveMap.Find(x => x.Id == key);
                if (card == null || checkedRows.Contains(card.Pos.x))
                {
                    continue;
                }
                checkedRows.Add(card.Pos.x);
                string word = jumblePlay.GetLineWord(key);
                if (!IsExtraWord(word))
                {
                    continue;
                }
                bool isNew = ExtraMgr.Instance.AddExtraWord(word);
                ExtraState cardState = isNew ? ExtraState.Extra : ExtraState.EffectOnly;
                List<int> rowIds = jumblePlay.GetLineId(key);
                for (int j = 0, mapLength = result.Map.Count; j < mapLength; j++)
                {
                    if (rowIds.Contains(result.Map[j].Id))
                    {
                        result.Map[j].TempExtraState = cardState;
                    }
                }
                if (isNew)
                {
                    result.ExtraWordList.Add(word);
                    foundNew = true;
                }
                else
                {
                    foundKnown = true;
                }
            }
            if (foundNew)
            {
                result.State = ExtraState.Extra;
            }
            else if (foundKnown)
            {
                result.State = ExtraState.Used;
            }
            return result;
        }

        /// <summary>
        /// JSON of a JumblePlay.JumblePlaySaveData with the level config and clue state; empty
        /// before the level is dealt.
        /// </summary>
        public string GetSaveData()
        {
            if (jumblePlay == null)
            {
                return string.Empty;
            }
            JumblePlay.JumblePlaySaveData data = jumblePlay.GetSaveData();
            data.LevelConfigData = levelConfig;
            data.ThemeId = levelConfig.ThemeId;
            data.ThemeShow = themeShow;
            data.LevelId = levelId;
            data.ThemeInfo = GetNowTheme();
            data.InitThemeInfo = MaskTheme(GetTheme());
            return JsonConvert.SerializeObject(data);
        }

        /// <summary>
        /// Restores a board saved by GetSaveData; false if the text holds no level.
        /// </summary>
        public bool SetSaveData(string json)
        {
            JumblePlay.JumblePlaySaveData data = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<JumblePlay.JumblePlaySaveData>(json);
            if (data == null || data.LevelConfigData == null)
            {
                return false;
            }
            // The current config gives the theme and bonus words if it still fits the board.
            NewLevel config = JumbleConfigMgr.Instance.GetLevel(data.LevelId);
            if (config == null || !SameConfig(data.LevelConfigData, config))
            {
                config = data.LevelConfigData;
            }
            jumblePlay = new JumblePlay();
            jumblePlay.SetSaveData(data);
            levelConfig = config;
            levelId = data.LevelId;
            themeShow = data.ThemeShow;
            // A restored board shows no pops.
            StartMove();
            return true;
        }

        /// <summary>
        /// True when a saved level config still matches the current config of that level: the
        /// same words in order and the same givens.
        /// </summary>
        public bool CheckNewLevelInfo(NewLevel saved, int levelId)
        {
            if (saved == null)
            {
                return false;
            }
            NewLevel current = JumbleConfigMgr.Instance.GetLevel(levelId);
            return current != null && SameConfig(saved, current);
        }

        // JumblePlay throws when no free card holds a needed letter, after marking some cards; the
        // marks are undone then, so no card waits for a partner that never came. An empty or
        // failed hint gives null, which PlayController does not charge for.
        private List<int> RunHint(Func<List<int>> hint)
        {
            List<WordData> cards = jumblePlay.GetWordMapNormal();
            List<WordData> before = cards.ConvertAll(x => x.CopySelf());
            try
            {
                List<int> result = hint();
                return result.Count > 0 ? result : null;
            }
            catch (NullReferenceException)
            {
                Debug.Log("LevelInfo: no hint for level " + levelId);
                for (int i = 0, length = cards.Count; i < length; i++)
                {
                    cards[i].tempNowState = before[i].tempNowState;
                    cards[i].LastCardState = before[i].LastCardState;
                    cards[i].IndexOfSameStateCardArray = before[i].IndexOfSameStateCardArray;
                    cards[i].SuperHintSortIndex = before[i].SuperHintSortIndex;
                    cards[i].TargetSuperHintWord = before[i].TargetSuperHintWord;
                    cards[i].Answer = before[i].Answer;
                }
                return null;
            }
        }

        private void StartMove()
        {
            ClearMarks();
            marksHandedOut = false;
        }

        private void HandOutMarks()
        {
            if (marksHandedOut)
            {
                ClearMarks();
            }
            marksHandedOut = true;
        }

        private void ClearMarks()
        {
            List<WordData> cards = jumblePlay.GetWordMapNormal();
            for (int i = 0, length = cards.Count; i < length; i++)
            {
                cards[i].IndexOfSameStateCardArray = -1;
            }
        }

        private bool IsExtraWord(string word)
        {
            if (levelConfig == null || string.IsNullOrEmpty(word))
            {
                return false;
            }
            if (levelConfig.Words.Exists(x => string.Equals(x, word, StringComparison.OrdinalIgnoreCase)))
            {
                return false;
            }
            return levelConfig.ExtraWords.Exists(x => string.Equals(x, word, StringComparison.OrdinalIgnoreCase));
        }

        private static bool SameConfig(NewLevel a, NewLevel b)
        {
            return a.Words.SequenceEqual(b.Words) && a.LockWordIndex.OrderBy(x => x).SequenceEqual(b.LockWordIndex.OrderBy(x => x));
        }

        // Every letter becomes '_'; other characters stay, so the length is kept.
        private static string MaskTheme(string theme)
        {
            StringBuilder result = new StringBuilder(theme.Length);
            for (int i = 0; i < theme.Length; i++)
            {
                result.Append(char.IsLetter(theme[i]) ? '_' : theme[i]);
            }
            return result.ToString();
        }
    }
}
