/*
 * Map button for one level, chapter or pack. Each Init method derives a display number from
 * SubjectId, records the degree type, and compares its id with the current one to pick a locked,
 * current or passed look. Start's click handler reads degreeType at click time, so the last Init
 * call decides the outcome. SetButtonComingSoon turns the item into a coming-soon entry once
 * GameViewController reports clearance.
 */
using DG.Tweening;
using BrivaRix.HiGame.View;
using UnityEngine;
using UnityEngine.UI;

public class PackItem : MonoBehaviour
{
    [SerializeField] private Button HasPassedBtn;

    [SerializeField] private Text LevelNumText;

    [HideInInspector]
    public int Id;

    private LevelDataDegreeType degreeType;

    private const int MAXLEVEL = 300;

    void Start()
    {
        if (HasPassedBtn == null) return;
        HasPassedBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayAudio("s_click");
            // Only Letter items start play, using Id; MultiWord and SingleWord clicks just play
            // the sound.
            switch (degreeType)
            {
                case LevelDataDegreeType.MultiWord:
                    break;
                case LevelDataDegreeType.SingleWord:
                    break;
                case LevelDataDegreeType.Letter:
                    MonoSingleton<GameViewController>.Instance.PlayGame(Id);
                    break;
                default:
                    break; 
            }


        });
    }

    public void InitPackItemByLevel(LevelData currendLevel, LevelData levelData)
    {
       
        // The remainder gives the displayed number; for example, SubjectId 300012 shows 12.
        Id = levelData.SubjectId % 300000;
        LevelNumText.text = Id.ToString();
        degreeType = levelData.Degree;
        this.name = "PackItem" + Id.ToString();
        // A level after the current one keeps its button visible but turns off the Button
        // component, so it can't be clicked.
        if (levelData.SubjectId > currendLevel.SubjectId)
        {
            HasPassedBtn.enabled = false;
        }
        else
        {
            HasPassedBtn.enabled = true;
            // The current level looks current and animates only while the game is not cleared;
            // after clearance it shows as passed.
            if (levelData.SubjectId == currendLevel.SubjectId && !MonoSingleton<GameViewController>.Instance.IsClearance())
            {
                HasPassedBtn.GetComponent<Image>().sprite = ResourceManager.TexturePool["MapUI_CurrentStage"];
                HasPassedBtn.GetComponent<Animator>().enabled = true;
            }
            else
            {
                HasPassedBtn.GetComponent<Image>().sprite = ResourceManager.TexturePool["MapUI_PassedStage"];
                HasPassedBtn.GetComponent<Animator>().enabled = false;
            }
            // Resizes the image to the native size of whichever sprite was just set.
            HasPassedBtn.GetComponent<Image>().SetNativeSize();
        }
    }

    public void InitPackItemByChapter(Chapter currendChapter, Chapter chapterData)
    {
        // Same remainder rule as for levels but with 200000; for example, 200007 shows 7.
        Id = chapterData.ChapterInfo.SubjectId % 200000;
        LevelNumText.text = Id.ToString();
        degreeType = chapterData.ChapterInfo.Degree;
        this.name = "PackItem" + Id.ToString();

        // Chapters and packs ahead of the current one hide the whole button object instead of
        // disabling it.
        if (chapterData.ChapterInfo.SubjectId > currendChapter.ChapterInfo.SubjectId)
        {
            HasPassedBtn.gameObject.SetActive(false);
        }
        else
        {
            HasPassedBtn.gameObject.SetActive(true);
            if (chapterData.ChapterInfo.SubjectId == currendChapter.ChapterInfo.SubjectId)
            {
                HasPassedBtn.GetComponent<Image>().sprite = ResourceManager.TexturePool["MapUI_CurrentStage"];
            }
            else
            {
                HasPassedBtn.GetComponent<Image>().sprite = ResourceManager.TexturePool["MapUI_PassedStage"];
            }
            HasPassedBtn.GetComponent<Image>().SetNativeSize();
        }
    }

    public void InitPackItemByPack(Pack currendPack, Pack packData)
    {
        Id = packData.PackInfo.SubjectId % 100000;
        LevelNumText.text = Id.ToString();
        degreeType = packData.PackInfo.Degree;
        this.name = "PackItem" + Id.ToString();

        // A null current pack skips the lock check, so every pack is shown as current.
        if (currendPack != null && packData.PackInfo.SubjectId > currendPack.PackInfo.SubjectId)
        {
            HasPassedBtn.gameObject.SetActive(false);
        }
        else
        {
            HasPassedBtn.gameObject.SetActive(true);
            if (currendPack == null || packData.PackInfo.SubjectId == currendPack.PackInfo.SubjectId)
            {
                HasPassedBtn.GetComponent<Image>().sprite = ResourceManager.TexturePool["MapUI_CurrentStage"];
            }
            else
            {
                HasPassedBtn.GetComponent<Image>().sprite = ResourceManager.TexturePool["MapUI_PassedStage"];
            }
            HasPassedBtn.GetComponent<Image>().SetNativeSize();
        }
    }

    public void SetButtonComingSoon()
    {
        // Does nothing before clearance; afterwards the item shows MAXLEVEL + 1, that is 301, with
        // the animated current-stage look.
        if (MonoSingleton<GameViewController>.Instance.IsClearance())
        {
            LevelNumText.text = (MAXLEVEL + 1).ToString();
            this.name = "PackItem" + (MAXLEVEL + 1);
            HasPassedBtn.gameObject.SetActive(true);
            HasPassedBtn.enabled = true;
            HasPassedBtn.GetComponent<Image>().sprite = ResourceManager.TexturePool["MapUI_CurrentStage"];
            HasPassedBtn.GetComponent<Animator>().enabled = true;
            HasPassedBtn.GetComponent<Image>().SetNativeSize();
            // Earlier handlers are dropped, so a click only opens coming soon.
            HasPassedBtn.onClick.RemoveAllListeners();
            HasPassedBtn.onClick.AddListener(() =>
            {
                MonoSingleton<GameViewController>.Instance.Show("ComingSoonUI");
            });

        }
    }

}
