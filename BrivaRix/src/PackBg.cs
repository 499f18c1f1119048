/*
 * Pooled pack background. InitBg loads the texture for a resource id, spawns the matching effect
 * unless the pack is locked, fades the image in and applies or removes blur. Hide fades the image
 * out and returns the object to the pool once the fade finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PackBg : MonoBehaviour
{
    [SerializeField]
    private RawImage Bg;
    public GameObject EffectObj;

    public string PackBgResouseId;

    public void InitBg(string bgResouseId,bool isLock,int effect=0)
    {
        PackBgResouseId = bgResouseId;
        // A pooled background drops the effect of its earlier use.
        if (EffectObj != null)
        {
            Destroy(EffectObj);
            EffectObj = null;
        }
        // An id missing from TexturePool leaves the previous texture in place.
        if (ResourceManager.TexturePool.ContainsKey(bgResouseId))
        {
            Bg.texture = ResourceManager.TexturePool[bgResouseId].texture;
        }
        if (ResourceManager.EffectPool.ContainsKey(bgResouseId)&&!isLock)
        {
           EffectObj = Instantiate(ResourceManager.EffectPool[bgResouseId]);
            EffectObj.transform.parent = this.transform;
            // The effect is kept inactive while it is parented and reset, then shown once the fade
            // is set up.
            EffectObj.SetActive(false);
            EffectObj.transform.localPosition = Vector3.zero;
            EffectObj.transform.localRotation = Quaternion.identity;
            EffectObj.transform.localScale = Vector3.one;
            
        }
        // Starts fully transparent so the DOTween fade raises alpha from 0 to 1 over two seconds.
        Bg.color = new UnityEngine.Color(1, 1, 1, 0);
        if (EffectObj!=null)
        {
            EffectObj.SetActive(true);
        }
        Bg.DOColor(new UnityEngine.Color(1, 1, 1, 1), 2f);
       SetBgBlur(isLock);
    }

    public void SetEffectObjcetShow(bool isShow)
    {
        if (EffectObj!=null)
        {
            EffectObj.gameObject.SetActive(isShow);
        }
    }

    public void SetBgBlur(bool isBlur)
    {
        if (Bg!=null)
        {
            if (isBlur)
            {
                 Bg.GetComponent<TextureBlur>().BlurTexture();
            }
            else
            {
                // Unblurring reloads the pooled texture, so PackBgResouseId must have been set by
                // InitBg first.
                Bg.texture = ResourceManager.TexturePool[PackBgResouseId].texture;
            }
            
        }
    }

    public void Hide()
    {
        if (EffectObj!=null)
        {
            EffectObj.SetActive(false);
        }
        // Recycling waits for the one-second fade, so the object is not reused while still
        // visible.
        Bg.DOColor(new UnityEngine.Color(1, 1, 1, 0), 1f).SetEase(Ease.OutExpo).OnComplete(()=>
        {
            GameObjectPoolManager.Recycle(gameObject,true);
        });

    }
}
