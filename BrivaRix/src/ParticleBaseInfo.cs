using UnityEngine;

public class ParticleBaseInfo : MonoBehaviour {
    /// <summary>
    /// Offset added to ParticleLayerSet.TargetLayer to give this particle's sorting order.
    /// </summary>
    public int BaseLayer;
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }
}
