/*
 * A placeholder window whose only action is the OK button, which asks GameViewController to show
 * the "PackUI" window; UIInit does nothing.
 */
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using BrivaRix.HiGame.View;

namespace BrivaRix.HiGame.View
{
    public class ComingSoonUI : UIWindowBase
    {

        [SerializeField]
        private Button BtnOk;

        void Start()
        {
            BtnOk.onClick.AddListener(delegate ()
            {
                GameViewController.Instance.Show("PackUI");
            });
        }

        public override void UIInit()
        {
        }



    }
}
