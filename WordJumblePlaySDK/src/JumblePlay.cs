/*
 * Runs one word-jumble level as a grid of letter cards: row i has WordLength[i] cells, and any
 * locked given cell takes its letter from the i-th answer. Three structures share the cards.
 * tempRunDataList holds them in creation order, tempRunDataDic maps each slot id (row * 200 +
 * column) to the card now in it, and tempLineRunData maps a row to its slot ids in column order.
 * Init builds the grid and deals letters, and UseKey swaps two cards and marks a row finished when
 * it spells an unused answer. Hint and SuperHint mark cards in the topmost unfinished row, and
 * GetSaveData and SetSaveData carry the cards across a save.
 */
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace BrivaRix.CallaVik.WordJumblePlaySDK
{
    public class JumblePlay
    {
        /// <summary>
        /// Answer words in level order; RefreshGameInfo sets Used when a row spells one, and
        /// GameFinish reads those flags.
        /// </summary>
        public List<WordShowInfo> AllAnswer = new List<WordShowInfo>();

        /// <summary>
        /// GetSaveData fills only WordInfo and TempRunDataList, and SetSaveData reads only those
        /// two, so the other fields keep whatever the caller puts there.
        /// </summary>
        public class JumblePlaySaveData
        {
            // 关卡配置
            public NewLevel LevelConfigData;
            // 主题
            public int ThemeId;
            public bool ThemeShow;
            public List<WordShowInfo> WordInfo = new List<WordShowInfo>();
            public List<WordData> TempRunDataList = new List<WordData>();
            public int LevelId = 1;
            public string ThemeInfo = string.Empty;
            public string InitThemeInfo = string.Empty;
        }
        
        /// <summary>
        /// Input to Init: the answer words, the level layout (word lengths, locked cell indexes,
        /// LockRandomType) and an optional starting letter per cell in creation order.
        /// </summary>
        public class JumbleInitData
        {
            public List<WordShowInfo> WordInfo = new List<WordShowInfo>();
            public LevelInfoBaseData LevelInfoBaseData = new LevelInfoBaseData();
            public List<string> InitMapInfo = new List<string>();
        }

        // 储存节点的信息的列表
        private List<WordData> tempRunDataList = new List<WordData>();

        // 以唯一Id 索引来储存的字典
        private Dictionary<int, WordData> tempRunDataDic = new Dictionary<int, WordData>();

        // 以Id获取那一行内容的东西
        private Dictionary<int, List<int>> tempLineRunData = new Dictionary<int, List<int>>();

        // 以Id获取那一列内容的东西
        private Dictionary<int, List<int>> tempRowRunData = new Dictionary<int, List<int>>();

        private JsonSerializerSettings tempJsonSerializerSettings = new JsonSerializerSettings()
            {TypeNameHandling = TypeNameHandling.Objects};

        public void Init(JumbleInitData tempData)
        {
            // AllAnswer has to be set before SetMap, because locked cells copy their letters from
            // it.
            AllAnswer = tempData.WordInfo;
            SetMap(tempData.LevelInfoBaseData);
            // A stored map is used unless the level has locked cells and LockRandomType is "0", in
            // which case letters are dealt fresh around the locked cells.
            if (tempData.InitMapInfo.Count > 0)
            {
                if (tempData.LevelInfoBaseData.LockWordIndex.Count > 0 && tempData.LevelInfoBaseData.LockRandomType=="0")
                {
                    PushWordToCell();
                }
                else
                {
                    // Letters go to cells in creation order, row 0 column 0 first.
                    PushWordToCell(tempData.InitMapInfo);    
                }
                
            }
            else
            {
                PushWordToCell();
            }

            // Deal again until no row already spells an answer word, so the player never starts
            // with a solved row; where every deal forms a word (a row of givens only, say), the
            // last of 100 new deals stays.
            int dealCount = 0;
            while (InitCheck() == true && dealCount++ < 100)
            {
                PushWordToCell();
            }
        }

        // 初始化当前的表格结构
        private void SetMap(LevelInfoBaseData tempLevelInfoBaseData)
        {
            // index counts cells across all rows, so LockWordIndex holds flat positions: with
            // WordLength [3, 4], index 4 is row 1, column 1, id 201.
            int index = 0;
            for (int i = 0; i < tempLevelInfoBaseData.WordLength.Count; i++)
            {
                List<int> tempWordIdInfo = new List<int>();
                for (int j = 0; j < tempLevelInfoBaseData.WordLength[i]; j++)
                {
                    WordData tempData = new WordData();

                    int tempId = GetId(i, j);

                    tempData.Id = tempId;
                    tempData.Pos = new Vector2Int(i, j);
                    if (tempLevelInfoBaseData.LockWordIndex.Contains(index) == true)
                    {
                        // Locked givens are untouchable from the start, so the deal leaves their
                        // letter out and WordRunDataToWordShowInfo treats it as fixed.
                        tempData.CloseTouch(CardState.LockState);
                        tempData.CellText = AllAnswer[i].WordInfo[j].ToString();
                    }

                    tempWordIdInfo.Add(tempId);
                    tempRunDataList.Add(tempData);
                    // Dictionary.Add throws on a repeated id, which GetId avoids only while every
                    // word is shorter than 200 letters.
                    tempRunDataDic.Add(tempId, tempData);
                    index++;
                }

                // Row keys run 0, 1, 2… without gaps, which GetLineRunArray and TopUnFinishedLine
                // depend on.
                tempLineRunData.Add(i, tempWordIdInfo);
            }
        }

        // 将词条塞进Cell列表里
        private void PushWordToCell(List<string> initMapInfo)
        {
            // Fills cells by their place in tempRunDataList; a shorter list leaves the remaining
            // cells as they were, and a longer one throws ArgumentOutOfRangeException.
            for (int i = 0, length = initMapInfo.Count; i < length; i++)
            {
                tempRunDataList[i].CellText = initMapInfo[i];
            }
        }

        private void PushWordToCell()
        {
            // 取得全部的词条的字母
            List<string> tempChar = new List<string>();
            // The pool takes every letter of every answer, repeats included.
            for (int i = 0, length = AllAnswer.Count; i < length; i++)
            {
                for (int j = 0, jLength = AllAnswer[i].WordInfo.Length; j < jLength; j++)
                {
                    tempChar.Add(AllAnswer[i].WordInfo[j].ToString());
                }
            }

            // RandomArray returns a shuffled copy, so tempChar has to take the return value.
            tempChar = Tool_Compute.RandomArray(tempChar);
            // 将一些确定的词条Remove
            for (int i = 0, length = tempRunDataList.Count; i < length; i++)
            {
                // A pending hint pair keeps its letters, or the hint swap would lock a wrong one.
                if (tempRunDataList[i].TouchEnable == false || tempRunDataList[i].NowCardState == CardState.Hint ||
                    tempRunDataList[i].NowCardState == CardState.SameHint)
                {
                    // List.Remove drops only the first equal letter, so each kept cell takes
                    // away exactly one copy of its letter, and duplicate letters stay balanced.
                    tempChar.Remove(tempRunDataList[i].CellText);
                }
            }

            // 遍历所有的，是可以用的节点，将文字随机塞进去
            int letterIndex = 0;
            // Cells take pool letters in creation order; locked, finished and hinted cells are
            // passed over.
            for (int i = 0, length = tempRunDataList.Count; i < length; i++)
            {
                if (tempRunDataList[i].TouchEnable == true && tempRunDataList[i].NowCardState != CardState.Hint &&
                    tempRunDataList[i].NowCardState != CardState.SameHint)
                {
                    // Works only while the letter pool, less the kept letters, matches the
                    // number of cells dealt; a shortfall throws on tempChar[letterIndex].
                    tempRunDataList[i].CellText = tempChar[letterIndex];
                    letterIndex++;
                }
            }
        }


        // 初始化的时候看一下是不是有存在一横行的内容匹配，
        private bool InitCheck()
        {
            bool result = false;
            foreach (var item in tempLineRunData)
            {
                string nowWord = GetWordFormRunDataArray(IdArrayToRunArray(item.Value));
                // A row counts if it equals any answer, used or not and whatever row that answer
                // belongs to; string == compares by value.
                WordShowInfo tempWordInfo = AllAnswer.Find(x => x.WordInfo == nowWord);
                if (tempWordInfo != null)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        // 使用两张卡片进行交换的时候，如果生存的列整合之后能组成新的词条，那么将该词条标记为以及解锁
        public bool UseKey(List<int> targetArray)
        {
            // 看一下传过来的数组是不是都在卡牌的生成内容内
            bool checkIdResult = true;
            // Every id must name a slot; an empty list passes this loop but fails the count check
            // below.
            for (int i = 0, length = targetArray.Count; i < length; i++)
            {
                if (tempRunDataDic.ContainsKey(targetArray[i]) == false)
                {
                    checkIdResult = false;
                    break;
                }
            }

            // 数量也要等于2个才行
            if (targetArray.Count != 2)
            {
                checkIdResult = false;
            }

            if (checkIdResult == true)
            {
                // 获取到当前使用的Id
                int wId = targetArray[0], vId = targetArray[1];
                // 如果当前使用的内容中有处于当前提示态卡片，或者上一个提示状态的卡片，那么只能交换提示态卡片
                if ((tempRunDataDic[wId].NowCardState == CardState.Hint && tempRunDataDic[vId].NowCardState != CardState.SameHint) ||
                    (tempRunDataDic[wId].NowCardState == CardState.SameHint && tempRunDataDic[vId].NowCardState != CardState.Hint) ||
                    (tempRunDataDic[vId].NowCardState == CardState.Hint && tempRunDataDic[wId].NowCardState != CardState.SameHint) ||
                    (tempRunDataDic[vId].NowCardState == CardState.SameHint && tempRunDataDic[wId].NowCardState != CardState.Hint))
                {
                    // Reached when a Hint or SameHint card is paired with anything but its partner
                    // state: Hint with Normal is refused, Hint with SameHint passes, and two
                    // ordinary cards never get here.
                    checkIdResult = false;
                }
                if (checkIdResult == true)
                {
                    WordData tempWordData = new WordData();
                    // The two card objects trade slots, and Id and Pos are then reassigned so each
                    // card carries the id and row/column of its new slot. tempRunDataList still
                    // holds the same objects in creation order, so after swaps its order no longer
                    // follows the grid.
                    tempWordData = tempRunDataDic[wId];
                    tempRunDataDic[wId] = tempRunDataDic[vId];
                    tempRunDataDic[vId] = tempWordData;

                    tempRunDataDic[wId].Id = wId;
                    tempRunDataDic[vId].Id = vId;

                    Vector2Int tempPos = tempRunDataDic[wId].Pos;
                    tempRunDataDic[wId].Pos = tempRunDataDic[vId].Pos;
                    tempRunDataDic[vId].Pos = tempPos;

                    // A completed hint swap locks the Hint card in the slot it moved into and
                    // returns its partner to SuperHint if that was its LastCardState, otherwise to
                    // Normal; CleanHintState unlocks it later.
                    if (tempRunDataDic[wId].NowCardState == CardState.Hint)
                    {
                        tempRunDataDic[wId].CloseTouch(CardState.LockState);
                        if (tempRunDataDic[vId].LastCardState == CardState.SuperHint)
                        {
                            tempRunDataDic[vId].NowCardState = CardState.SuperHint;
                        }
                        else
                        {
                            tempRunDataDic[vId].NowCardState = CardState.Normal;
                        }
                    }
                    else if (tempRunDataDic[vId].NowCardState == CardState.Hint)
                    {
                        tempRunDataDic[vId].CloseTouch(CardState.LockState);
                        if (tempRunDataDic[wId].LastCardState == CardState.SuperHint)
                        {
                            tempRunDataDic[wId].NowCardState = CardState.SuperHint;
                        }
                        else
                        {
                            tempRunDataDic[wId].NowCardState = CardState.Normal;
                        }
                    }

                    // 如果处于同一列
                    if (tempRunDataDic[wId].Pos.x == tempRunDataDic[vId].Pos.x)
                    {
                        // Both cards share the row, so one check covers it.
                        checkIdResult = RefreshGameInfo(tempRunDataDic[wId].Pos.x, vId);
                    }
                    else
                    {
                        // Both rows are checked before the results combine, so one swap can finish
                        // two words.
                        bool refreshResultW = RefreshGameInfo(tempRunDataDic[wId].Pos.x, wId);
                        bool refreshResultV = RefreshGameInfo(tempRunDataDic[vId].Pos.x, vId);
                        checkIdResult = refreshResultW ? true : refreshResultV;
                    }
                }
            }

            return checkIdResult;
        }


        // 以行做的结构放置
        public List<List<WordData>> GetWordMap()
        {
            // Rows come out in key order 0, 1, 2…, each as the cards now in its slots.
            return GetLineRunArray();
        }


        public List<WordData> GetWordMapNormal()
        {
            // Returns the live list in creation order, which stops matching grid order once cards
            // have been swapped.
            return tempRunDataList;
        }


        // 本关卡是否结束
        public bool GameFinish()
        {
            // True only when every answer is Used; with no answers it is true.
            bool result = true;
            for (int i = 0, length = AllAnswer.Count; i < length; i++)
            {
                if (AllAnswer[i].Used == false)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        // 给一个Id，返回当前Id的内容
        public string GetLineWord(int id)
        {
            // An id with no slot throws KeyNotFoundException; the word is the row's letters joined
            // left to right.
            WordData tempWordData = tempRunDataDic[id];
            List<WordData> tempArray = IdArrayToRunArray(tempLineRunData[tempWordData.Pos.x]);
            return GetWordFormRunDataArray(tempArray);
        }

        public List<int> GetLineId(int id)
        {
            WordData tempWordData = tempRunDataDic[id];
            // Returns the stored id list itself, so changes the caller makes alter the row.
            return tempLineRunData[tempWordData.Pos.x];
        }


        public List<int> Hint()
        {
            // Marks one swap toward the target word of the topmost unfinished row and returns
            // [card to replace, card to bring], or an empty list when no answer fits or every
            // touchable cell already matches.
            List<int> showId = new List<int>();
            List<WordData> tempCheckArray = TopUnFinishedLine();
            WordShowInfo targetWord = WordRunDataToWordShowInfo(tempCheckArray);
            if (targetWord != null)
            {
                for (int i = 0, length = tempCheckArray.Count; i < length; i++)
                {
                    WordData tempCheckCell = tempCheckArray[i];
                    string tempChar = targetWord.WordInfo[i].ToString();
                    // The first touchable column whose letter is wrong gets SameHint. Example:
                    // target CAT with the row reading CTA, column 1 holds T instead of A and is
                    // marked, and the search below takes the first touchable A not yet chosen; an
                    // A in column 2 of this row qualifies because column 2 should hold T.
                    if (tempCheckCell.TouchEnable == true && tempCheckCell.CellText != tempChar)
                    {
                        tempCheckCell.NowCardState = CardState.SameHint;
                        showId.Add(tempCheckCell.Id);
                        WordData tempData = tempRunDataList.Find(x =>
                        {
                            if (x.TouchEnable == true && x.CellText == tempChar && showId.Contains(x.Id) == false)
                            {
                                // A matching letter in any other row is taken as it is, even where
                                // it is right for that row's word.
                                if (x.Pos.x == tempCheckCell.Pos.x)
                                {
                                    if (targetWord.WordInfo.Length > x.Pos.y
                                        && x.CellText == targetWord.WordInfo[x.Pos.y].ToString())
                                    {
                                        // 如果其是一个正确的放置，那么跳过
                                        return false;
                                    }
                                    else
                                    {
                                        return true;
                                    }
                                    
                                }
                                else
                                {
                                    return true;
                                }   
                            }
                            return false;
                        });
                        tempRunDataDic[tempData.Id].NowCardState = CardState.Hint;
                        // Answer records the target word, which CleanHintState matches to unlock
                        // this card once that word is finished.
                        tempData.Answer = targetWord.WordInfo;
                        showId.Add(tempData.Id);
                        // Only one pair is marked per call.
                        break;
                    }
                }
            }

            return showId;
        }

        public List<int> SuperHint()
        {
            // Earlier SuperHint marks are cleared first, so only the current target row's marks
            // remain.
            for (int i = 0, length = tempRunDataList.Count; i < length; i++)
            {
                WordData tempData = tempRunDataList[i];
                if (tempData.NowCardState == CardState.SuperHint)
                {
                    tempData.NowCardState = CardState.Normal;
                }
            }

            List<int> showId = new List<int>();
            List<WordData> tempCheckArray = TopUnFinishedLine();
            WordShowInfo targetWord = WordRunDataToWordShowInfo(tempCheckArray);
            // Pass one lists the cards already in their right column, so the search in pass two
            // cannot pull a placed letter away.
            if (targetWord != null)
            {
                // 1.看一下当前的顶部消除位置，有没有已经放置了文字，如果有放置文字，展示！不认可没有放置文字的！！！也有一部分是特例！！根据考验的地方选择目标文字
                for (int i = 0, length = tempCheckArray.Count; i < length; i++)
                {
                    WordData tempData = null;
                    if (tempCheckArray[i].TouchEnable == true &&
                        tempCheckArray[i].CellText == targetWord.WordInfo[i].ToString())
                    {
                        tempData = tempCheckArray[i];
                    }

                    // 目标位置已经放置了正确的文字时，给对应的文字进行超级提示
                    if (tempData != null && tempData.TouchEnable == true)
                    {
                        // Both order values start as the column; SuperHintSortIndex keeps it,
                        // while IndexOfSameStateCardArray is renumbered at the end.
                        tempRunDataDic[tempData.Id].NowCardState = CardState.SuperHint;
                        tempRunDataDic[tempData.Id].IndexOfSameStateCardArray = i;
                        tempRunDataDic[tempData.Id].SuperHintSortIndex = i;
                        tempRunDataDic[tempData.Id].TargetSuperHintWord = targetWord.WordInfo;
                        showId.Add(tempData.Id);
                    }
                }

                // 2.遍历目标顶部消除位置的所有内容，如果没有内容就往可以放置当前内容的地方进行标记！
                for (int i = 0, length = tempCheckArray.Count; i < length; i++)
                {
                    WordData tempData = null;
                    // Locked or already-correct columns use their own cell, and for a wrong column
                    // the first touchable card anywhere with the needed letter and not yet listed
                    // is taken. A correct cell from pass one is listed again here, so showId can
                    // hold an id twice.
                    if (tempCheckArray[i].TouchEnable == false ||
                        tempCheckArray[i].CellText == targetWord.WordInfo[i].ToString())
                    {
                        tempData = tempCheckArray[i];
                    }
                    else
                    {
                        // 寻找第二轮符合预期的目标位置
                        tempData = tempRunDataList.Find(x => x.TouchEnable == true &&
                                                             x.CellText == targetWord.WordInfo[i].ToString() &&
                                                             showId.Contains(x.Id) == false);
                    }

                    // Locked cells are listed but left unmarked.
                    if (tempData.TouchEnable == true)
                    {
                        tempRunDataDic[tempData.Id].NowCardState = CardState.SuperHint;
                        tempRunDataDic[tempData.Id].IndexOfSameStateCardArray = i;
                        tempRunDataDic[tempData.Id].SuperHintSortIndex = i;
                        tempRunDataDic[tempData.Id].TargetSuperHintWord = targetWord.WordInfo;
                    }

                    showId.Add(tempData.Id);
                }


                // Walks order values from 0 upward, finds the listed cell holding each value and
                // gives touchable ones the next saveIndex, which closes the gaps left by locked
                // columns: with column 0 locked in a three-letter row, marks 1 and 2 become 0 and
                // 1.
                int saveIndex = 0;
                for (int i = 0, length = showId.Count; i < length; i++)
                {
                    // 从showList找到要展示的内容
                    WordData tempData = tempRunDataList.Find(x => showId.Contains(x.Id) && x.IndexOfSameStateCardArray == i);

                    // 将排序的值遍历
                    if (tempData != null && tempData.TouchEnable == true)
                    {
                        tempRunDataDic[tempData.Id].IndexOfSameStateCardArray = saveIndex;
                        saveIndex++;
                    }
                }
            }

            return showId;
        }

        public bool OwnSuperHint()
        {
            // True as soon as any card is in SuperHint.
            bool result = false;
            for (int i = 0, length = tempRunDataList.Count; i < length; i++)
            {
                WordData tempData = tempRunDataList[i];
                
                if (tempData.NowCardState == CardState.SuperHint)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        public void Shuffle()
        {
            // Re-deals letters to every touchable card outside a hint pair, without Init's repeat
            // against rows that already spell a word.
            PushWordToCell();
        }

        public JumblePlaySaveData GetSaveData()
        {
            List<WordData> tempRunDataListCopy = new List<WordData>();
            if (tempRunDataList != null)
            {
                for (int i = 0, length = tempRunDataList.Count; i < length; i++)
                {
                    // Each card is saved through CopySelf, and a pending Hint or SameHint pair is
                    // saved in its LastCardState, so a reload starts without half a hint.
                    WordData tempData = tempRunDataList[i].CopySelf();
                    if (tempData.NowCardState == CardState.Hint ||
                        tempData.NowCardState == CardState.SameHint)
                    {
                        tempData.NowCardState = tempData.LastCardState;
                    }

                    tempRunDataListCopy.Add(tempData);
                }
            }

            // WordInfo refers to the AllAnswer list itself rather than a copy.
            return new JumblePlaySaveData
            {
                WordInfo = AllAnswer, TempRunDataList = tempRunDataListCopy
            };
        }

        public void SetSaveData(JumblePlaySaveData data)
        {
            // Every lookup is rebuilt from the saved cards, so the save alone decides the grid.
            tempRunDataList.Clear();
            tempRunDataDic.Clear();
            tempLineRunData.Clear();
            tempRowRunData.Clear();
            
            AllAnswer = data.WordInfo;
            // The saved list becomes the live one, and its order serves as creation order from
            // here on.
            tempRunDataList = data.TempRunDataList;
            bool finishFlag = true;
            for (int i = 0, length = tempRunDataList.Count; i < length; i++)
            {
                WordData tempData = tempRunDataList[i];
                // The level counts as done only when every card reports FinishState; an empty list
                // also counts as done.
                if (tempData.tempNowState != CardState.FinishState)
                {
                    finishFlag = false;
                }

                // A repeated Id throws ArgumentException.
                tempRunDataDic.Add(tempData.Id, tempData);
                if (tempLineRunData.ContainsKey(tempData.Pos.x))
                {
                    tempLineRunData[tempData.Pos.x].Add(tempData.Id);
                }
                else
                {
                    tempLineRunData.Add(tempData.Pos.x, new List<int> {tempData.Id});
                }
            }

            foreach (var temp in tempLineRunData)
            {
                // Ids are row * 200 + column, so sorting puts each row back in column order: 203,
                // 201, 202 becomes 201, 202, 203.
                temp.Value.Sort();
            }

            // 如果全部卡片都是完成状态，将所有词条标记为已使用
            if (finishFlag == true)
            {
                // Every answer is marked Used, so GameFinish reports true.
                for (int i = 0, length = AllAnswer.Count; i < length; i++)
                {
                    AllAnswer[i].Used = true;
                }
            }
        }


        // 获取当前顶部t未完成的行
        private List<WordData> TopUnFinishedLine()
        {
            // Starts from the highest row key and returns the first row with a touchable card; if
            // every row is finished, the result is row 0's cards, the last ones read. With three
            // rows where row 2 is done and row 1 is not, row 1 is returned.
            List<WordData> result = new List<WordData>();
            // 从最顶上的行开始看起
            for (int row = tempLineRunData.Count - 1; row >= 0; row--)
            {
                if (tempLineRunData.ContainsKey(row) == true)
                {
                    result = IdArrayToRunArray(tempLineRunData[row]);
                    if (LineIsFinish(result) == false)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        private int GetId(int x, int y)
        {
            // Ids stay unique while a column is below 200: row 2, column 5 gives 405.
            return x * 200 + y;
        }

        /// <summary>
        ///  每次进行了一次使用之后，需要刷新当前所在列的信息，看一下是不是有可以被解锁的东西
        /// </summary>
        /// <param name="x">需要刷新的列</param>
        /// <param name="cardId">本次交换的卡片Id</param>
        /// <returns>当前刷新是否成功，如果成功则需要判断能不能再次刷新</returns>
        private bool RefreshGameInfo(int x, int cardId)
        {
            bool result = false;
            // 获取当前列的内容
            List<WordData> tempArray = IdArrayToRunArray(tempLineRunData[x]);
            string tempStr = GetWordFormRunDataArray(tempArray);

            // 遍历当前拼好的词条，看一下是不是有和当前一样的东西
            for (int i = 0; i < AllAnswer.Count; i++)
            {
                WordShowInfo tempInfo = AllAnswer[i];
                // Only the first unused answer equal to the row is taken, so a word listed twice
                // can be finished by two rows in turn.
                if (tempInfo.Used == false && tempInfo.WordInfo == tempStr)
                {
                    // 命中了
                    tempInfo.Used = true;
                    result = true;
                    // Both clean-ups run before the row is closed, so any hint-locked card in this
                    // row that CleanHintState returns to Normal is then finished by the loop
                    // below.
                    CleanSuperState(tempInfo.WordInfo);
                    CleanHintState(tempInfo.WordInfo);
                    break;
                }
            }

            // 如果命中成功，对应的行，全部撤销掉
            if (result == true)
            {
                for (int i = 0, length = tempArray.Count; i < length; i++)
                {
                    tempArray[i].CloseTouch(CardState.FinishState);
                    // Finished cards take their column as order value and the word as Answer.
                    tempArray[i].IndexOfSameStateCardArray = i;
                    tempArray[i].Answer = tempStr;
                }
            }

            return result;
        }

        private void CleanSuperState(string info)
        {
            for (int i = 0, length = tempRunDataList.Count; i < length; i++)
            {
                // Only marks aimed at the finished word are cleared; marks for another target
                // stay.
                if (tempRunDataList[i].NowCardState == CardState.SuperHint &&
                    tempRunDataList[i].TargetSuperHintWord == info)
                {
                    tempRunDataList[i].NowCardState = CardState.Normal;
                }
            }
        }

        private void CleanHintState(string info)
        {
            for (int i = 0, length = tempRunDataList.Count; i < length; i++)
            {
                // Unlocks cards whose Answer is the finished word, which Hint sets on the card
                // that UseKey locks in place.
                if (tempRunDataList[i].NowCardState == CardState.LockState &&
                    tempRunDataList[i].Answer == info)
                {
                    tempRunDataList[i].NowCardState = CardState.Normal;
                    tempRunDataList[i].TouchEnable = true;
                }
            }
        }

        /// <summary>
        /// 将处于未消除状态卡片的数据转换成WordShowInfo
        /// </summary>
        /// <param name="arr"></param>
        /// <returns></returns>
        private WordShowInfo WordRunDataToWordShowInfo(List<WordData> arr)
        {
            WordShowInfo result = null;

            // 将当前未完成的节点全部获取到
            List<WordShowInfo> unusedWords = AllAnswer.FindAll(x => x.Used == false && x.WordInfo.Length == arr.Count);

            List<IndexAndChar> tempFindArray = new List<IndexAndChar>();
            // 遍历消除行的节点，加入到已有内容里
            for (int i = 0, length = arr.Count; i < length; i++)
            {
                WordData tempData = arr[i];
                // 取得能够提示的词条的字母
                if (tempData.TouchEnable == false)
                {
                    tempFindArray.Add(new IndexAndChar {Index = i, CharInfo = tempData.CellText});
                }
            }

            bool checkResult = true;
            for (int i = 0, length = unusedWords.Count; i < length; i++)
            {
                checkResult = true;
                WordShowInfo check = unusedWords[i];
                for (int j = 0, checkLength = tempFindArray.Count; j < checkLength; j++)
                {
                    IndexAndChar tempIndexAndChar = tempFindArray[j];
                    if (check.WordInfo[tempIndexAndChar.Index].ToString() != tempIndexAndChar.CharInfo)
                    {
                        checkResult = false;
                        break;
                    }
                }

                // No break, so the last candidate that fits wins: a row with A fixed in column 1
                // and unused CAT, DOG, BAT returns BAT. With no fixed letters the last unused word
                // of that length is returned, and null when none fits.
                if (checkResult)
                {
                    result = check;
                }
            }

            return result;
        }

        internal class IndexAndChar
        {
            public string CharInfo = string.Empty;
            public int Index;
        }

        private string GetWordFormRunDataArray(List<WordData> arr)
        {
            StringBuilder masterWordString = new StringBuilder();
            for (int i = 0, length = arr.Count; i < length; i++)
            {
                masterWordString.Append(arr[i].CellText);
            }

            return masterWordString.ToString();
        }

        /// <summary>
        /// 一行是否是全部完成的状态
        /// </summary>
        /// <param name="arr"></param>
        /// <returns></returns>
        private bool LineIsFinish(List<WordData> arr)
        {
            // An empty row counts as finished.
            bool result = true;
            for (int i = 0, length = arr.Count; i < length; i++)
            {
                if (arr[i].TouchEnable == true)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }


        // 私有的，将一个ID转换成一行词条Cell数据
        private List<WordData> IdArrayToRunArray(List<int> idLlist)
        {
            List<WordData> result = new List<WordData>();
            int tempIndex = 0;
            for (int i = 0, length = idLlist.Count; i < length; i++)
            {
                tempIndex = idLlist[i];
                // Ids with no card are skipped, so the row may come back shorter than the id list.
                if (tempRunDataDic.ContainsKey(tempIndex))
                {
                    result.Add(tempRunDataDic[tempIndex]);
                }
            }

            return result;
        }

        // 按照行存放
        private List<List<WordData>> GetLineRunArray()
        {
            List<List<WordData>> result = new List<List<WordData>>();
            for (int i = 0, length = tempLineRunData.Count; i < length; i++)
            {
                // Reads keys 0 to Count-1, so row keys must run without gaps; a missing key throws
                // KeyNotFoundException.
                result.Add(IdArrayToRunArray(tempLineRunData[i]));
            }

            return result;
        }
    }
}
