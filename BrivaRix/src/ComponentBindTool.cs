/*
 * Looks up UI and particle components by string key from a serialized list of entries, each tagged
 * with the kind of component it holds. Each typed getter calls the shared linear search, then
 * returns the matching field only when the entry's tag equals the requested kind. A missing key
 * and a kind mismatch both give null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ComponentBindTool : MonoBehaviour {
    [HideInInspector]
    public List<ComponentData> ComponentsDic;
    public Image GetImage(string key) {
        Image tempImg = null;
        ComponentData tempComponent = GetMyComponent(key);
        if (tempComponent != null) {
            // The tag decides the result, not which field is filled: an entry tagged Text gives
            // null here even if its Image field is set.
            if (tempComponent.ComponentType == ComponentType.Image) {
                tempImg = tempComponent.Image;
            }
        }
        return tempImg;
    }

    public RawImage GetRawImage(string key) {
        RawImage tempImg = null;
        ComponentData tempComponent = GetMyComponent(key);
        if (tempComponent != null) {
            if (tempComponent.ComponentType == ComponentType.RawImage) {
                tempImg = tempComponent.RawImage;
            }
        }
        return tempImg;
    }
    
    public ParticleSystem GetParticleSystem(string key)
    {
        ParticleSystem tempPartSys = null;
        ComponentData tempComponent = GetMyComponent(key);
        if (tempComponent != null)
        {
            if (tempComponent.ComponentType == ComponentType.ParticleSystem)
            {
                tempPartSys = tempComponent.ParticleSystem;
            }
        }
        return tempPartSys;
    }

    public Text GetText(string key) {
        Text tempText = null;
        ComponentData tempComponent = GetMyComponent(key);
        if (tempComponent != null) {
            if (tempComponent.ComponentType == ComponentType.Text) {
                tempText = tempComponent.Text;
            }
        }
        return tempText;
    }

    //tools
    ComponentData GetMyComponent(string key) {
        ComponentData returnComponentBindData = null;
        for (int i = 0; i < ComponentsDic.Count; i++) {
            if (ComponentsDic[i].Key == key) {
                returnComponentBindData = ComponentsDic[i];
                break;
            }
        }
        return returnComponentBindData;
    }
}

/// <summary>
/// One keyed slot, where ComponentType says which of the four reference fields the getters read;
/// ClearComponent empties all four but keeps the key and tag.
/// </summary>
[System.Serializable]
public class ComponentData {
    public string Key;
    public ComponentType ComponentType;

    public Image Image;
    public Text Text;
    public RawImage RawImage;
    public ParticleSystem ParticleSystem;

    public void ClearComponent() {
        Image = null;
        Text = null;
        RawImage = null;
        ParticleSystem = null;
    }
}
