/*
 * Fills one path map's PackItem slots from a list: slot i of map pathMapId looks up ordinal 13 *
 * pathMapId + i + 1, offset by 300000 for levels, 200000 for chapters and 100000 for packs, so map
 * 1 slot 0 seeks level 300014. The 13 matches PackUI's ONE_PATHMAP_PACKCOUNT.
 */
using System.Collections.Generic;
using UnityEngine;
using BrivaRix.HiGame.View;


public class PathMapItem : MonoBehaviour
{
    public int id;

    public List<PackItem> PackItemList;

    /// <summary>
    /// At the first missing level it marks that slot coming soon, adds a front map copy at local y
    /// 1092 and stops, leaving later slots untouched.
    /// </summary>
    public void InitPathMapByLevel(LevelData currentLevel, int pathMapId, List<LevelData> levelDataList, GameObject FrontPathMapPrefab)
    {
        for (int i = 0; i < PackItemList.Count; i++)
        {
            var index = 13 * pathMapId + i + 1;
            var item = levelDataList.Find(t => t.SubjectId == 300000 + index);
            if (item != null)
            {
                PackItemList[i].InitPackItemByLevel(currentLevel, item);
            }
            else
            {
                PackItemList[i].SetButtonComingSoon();
                GameObject mapobj = Instantiate(FrontPathMapPrefab,transform);
                mapobj.GetComponent<UnityEngine.UI.Image>().SetNativeSize();
                mapobj.transform.localPosition = new Vector3(0, 1092,0);
                break;
            }
        }
    }

    /// <summary>
    /// Chapter and pack variants skip missing entries and keep filling later slots.
    /// </summary>
    public void InitPathMapByChapter(Chapter currentChapter, int pathMapId, List<Chapter> chapterList)
    {
        for (int i = 0; i < PackItemList.Count; i++)
        {
            var index = 13 * pathMapId + i + 1;
            var item = chapterList.Find(t => t.ChapterInfo.SubjectId == 200000 + index);
            if (item != null)
            {
                PackItemList[i].InitPackItemByChapter(currentChapter, item);

            }
        }
    }

    public void InitPathMapByPack(Pack currentPack, int pathMapId, List<Pack> packList)
    {
        for (int i = 0; i < PackItemList.Count; i++)
        {
            var index = 13 * pathMapId + i + 1;
            var item = packList.Find(t => t.PackInfo.SubjectId == 100000 + index);
            if (item != null)
            {
                PackItemList[i].InitPackItemByPack(currentPack, item);
            }
        }
    }
}
