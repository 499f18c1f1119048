/*
 * Editor helper, run from the component's context menu, that places particle sorting orders under
 * this object above a shared base value.
 */
using UnityEngine;
[ExecuteInEditMode]
public class ParticleLayerSet : MonoBehaviour {
    public int TargetLayer;
    [ContextMenu("设置为指定最低层级值")]
    public void SetTargetLowLayer() {
        Transform[] tempsChild = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < tempsChild.Length; i++) {
            GameObject tempChildObj = tempsChild[i].gameObject;
            ParticleSystem tempPs = tempChildObj.GetComponent<ParticleSystem>();
            if (tempPs != null) {
                ParticleBaseInfo tempInfo = tempChildObj.GetComponent<ParticleBaseInfo>();
                if (tempInfo != null) {
                    // Only active objects carrying both a ParticleSystem and ParticleBaseInfo
                    // change; TargetLayer 100 with BaseLayer 2 gives order 102.
                    tempPs.GetComponent<Renderer>().sortingOrder = TargetLayer + tempInfo.BaseLayer;
                }
            }
        }
    }
}
