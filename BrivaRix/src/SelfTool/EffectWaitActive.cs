/*
 * Plays child animations and particle systems after per-child delays each time the object is
 * enabled. Named children from the serialized list are resolved into runtime entries, and a
 * coroutine counts elapsed time each frame and fires each entry once its delay has passed.
 * Disabling clears the played flags so the next enable replays the whole sequence. With UseTime
 * off the entries are built but nothing starts on enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SelfTool
{
    public class EffectWaitActive : MonoBehaviour
    {
        public bool UseTime = true;
        public List<WaitCellData> AllCellInfo = new List<WaitCellData>();

        /// <summary>
        /// Runtime entries resolved from AllCellInfo; children that are not found are skipped, so
        /// an index here need not match the same index there.
        /// </summary>
        private List<PlayCellData> AllPlayCellInfo = new List<PlayCellData>();
        private Coroutine nowCoroutine;

        private WaitForEndOfFrame tempFrame = new WaitForEndOfFrame();

        void Start()
        {
            // Unity calls OnEnable before Start on first activation, so the list is rebuilt here a
            // second time with fresh, unplayed entries.
            SetData();
        }

        void Update()
        {

        }

        void OnEnable()
        {
            SetData();
            // Stops any earlier sequence so two coroutines never fire the same entries.
            if (nowCoroutine != null)
            {
                StopCoroutine(nowCoroutine);
            }
            if(UseTime)
            {
                nowCoroutine = StartCoroutine(PlayArray());
            }
        }

        void OnDisable()
        {
            CleanPlayState();
        }

        void SetData()
        {
            if(AllCellInfo!=null)
            {
                AllPlayCellInfo.Clear();
                for(int i=0;i<AllCellInfo.Count;i++)
                {
                    if(AllCellInfo[i]!=null)
                    {
                        // ItemName is a path relative to this transform, looked up with Find.
                        Transform tempTrans = transform.Find(AllCellInfo[i].ItemName);
                        if(tempTrans!=null)
                        {
                            PlayCellData tempData = new PlayCellData();
                            tempData.tempAnim = tempTrans.GetComponent<Animator>();
                            if(tempData.tempAnim!=null)
                            {
                                tempData.tempAnimCtrl = tempData.tempAnim.runtimeAnimatorController;
                            }
                            tempData.tempPartic = tempTrans.GetComponent<ParticleSystem>();
                            tempData.WaitTime = AllCellInfo[i].WaitTime;
                            AllPlayCellInfo.Add(tempData);
                        }
                    }
                }
            }
        }

        IEnumerator PlayArray()
        {
            // The emptiness check runs once at start; with no entries the coroutine ends at once
            // and later rebuilds do not restart it.
            if (AllPlayCellInfo.Count > 0)
            {
                float nowTime = 0;
                while (true)
                {
                    nowTime += Time.deltaTime;
                    for (int i = AllPlayCellInfo.Count - 1; i >= 0; i--)
                    {
                        if (AllPlayCellInfo[i] != null && !AllPlayCellInfo[i].PlayFinish)
                        {
                            // Strictly greater, so a WaitTime of 0 fires on the first frame once
                            // any time has passed; with 0.016 s frames a WaitTime of 0.5 fires on
                            // about the 32nd frame.
                            if (nowTime > AllPlayCellInfo[i].WaitTime)
                            {
                                AllPlayCellInfo[i].PlayFinish = true;
                                PlayCell(AllPlayCellInfo[i]);
                            }
                        }
                    }
                    // The loop never exits on its own and keeps waiting frame by frame after every
                    // entry has played.
                    yield return tempFrame;
                }
            }
        }

        void PlayCellAt(int i)
        {
            if (AllPlayCellInfo[i] != null && !AllPlayCellInfo[i].PlayFinish)
            {
                AllPlayCellInfo[i].PlayFinish = true;
                PlayCell(AllPlayCellInfo[i]);
            }
        }

        void PlayCell(PlayCellData player)
        {
            if (player.tempAnim != null && player.tempAnimCtrl != null)
            {
                player.tempAnim.gameObject.SetActive(true);
                // The clip name is passed as a state name, so the Animator needs a state named
                // after the controller's first clip.
                player.tempAnim.Play(player.tempAnimCtrl.animationClips[0].name);
            }
            if (player.tempPartic != null)
            {
                player.tempPartic.gameObject.SetActive(true);
                player.tempPartic.Play();
            }
        }

        void CleanPlayState()
        {
            if(AllPlayCellInfo!=null)
            {
                for(int i = 0; i < AllPlayCellInfo.Count; i++)
                {
                    if(AllPlayCellInfo[i]!=null)
                    {
                        AllPlayCellInfo[i].PlayFinish = false;
                    }
                }
            }
        }

    }

    [System.Serializable]
    public class WaitCellData
    {
        public string ItemName = string.Empty;
        public float WaitTime;
    }

    public class PlayCellData
    {
        public Animator tempAnim;
        public RuntimeAnimatorController tempAnimCtrl;
        public ParticleSystem tempPartic;
        public bool PlayFinish;
        public float WaitTime;
    }
}
