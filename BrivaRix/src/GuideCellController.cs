/*
 * Lets a UI element be lifted into the guide overlay and put back afterwards.
 * SetSourceDataBeforeLeave snapshots its parent, sibling index, scale, position and canvas sorting
 * order. MoveLayer then reparents it and raises its canvas, and ResetToSource restores the
 * snapshot. The element registers with GuideController on Start when autoRegiest is set, or later
 * through TryRegister.
 */
using UnityEngine;
public class GuideCellController : MonoBehaviour
{
    public int GuideId;
    public bool autoRegiest;
    [HideInInspector] public bool IsCard;
    [HideInInspector] public RectTransform SelfRectTransform;
    private RectTransform sourceParent;
    private int sourecSiblingIndex;
    private Vector3 sourceScale = Vector3.one;
    private Vector3 sourcePosition = Vector3.zero;
    private int SourceCanvasLayer;
    private Canvas selfCanvas;
    void Start()
    {
        SetRectTransform();
        if (autoRegiest)
        {
            GuideController.Instance.RegisterInGuideArray(this);
        }
    }
    void Update()
    {

    }
    /// <summary>
    /// Must run before MoveLayer; otherwise ResetToSource sends the element back to whatever was
    /// saved earlier, or to no parent if nothing was saved.
    /// </summary>
    public void SetSourceDataBeforeLeave()
    {
        SetRectTransform();
        sourceParent = this.transform.parent as RectTransform;
        sourecSiblingIndex = this.transform.GetSiblingIndex();
        sourceScale = this.transform.localScale;
        sourcePosition = this.transform.localPosition;
        if (selfCanvas != null)
        {
            SourceCanvasLayer = selfCanvas.sortingOrder;
        }
    }
    public void ResetToSource()
    {
        this.transform.SetParent(sourceParent);
        this.transform.SetSiblingIndex(sourecSiblingIndex);
        // Cards get back only their parent and sibling index; their scale, position and sorting
        // order stay as the guide left them.
        if (!IsCard)
        {
            this.transform.localScale = sourceScale;
            this.transform.localPosition = sourcePosition;
            if (selfCanvas != null)
            {
                selfCanvas.sortingOrder = SourceCanvasLayer;
            }
        }
    }
    public void MoveLayer(RectTransform target, int guideCanvasLayer)
    {
        this.transform.SetParent(target);
        if (selfCanvas != null)
        {
            // One above the guide canvas, so a guide at 130 gives 131 and the cell draws above the
            // guide's own canvas.
            selfCanvas.sortingOrder = guideCanvasLayer + 1;
        }
    }
    /// <summary>
    /// Relies on the saved source parent, so a snapshot must exist first; the layer is placed at
    /// that parent's origin with its size and unit scale.
    /// </summary>
    public RectTransform SetMoveLayerEqualSourceTransform(RectTransform moveLayer)
    {
        moveLayer.SetParent(sourceParent);
        moveLayer.anchoredPosition = Vector2.zero;
        moveLayer.sizeDelta = sourceParent.sizeDelta;
        moveLayer.localScale = Vector3.one;
        return moveLayer;
    }
    public void TryRegister()
    {
        GuideController.Instance.RegisterInGuideArray(this);
    }
    /// <summary>
    /// Caches the RectTransform and the optional Canvas lazily; Start and the snapshot both call
    /// it, so either can run first.
    /// </summary>
    private void SetRectTransform()
    {
        if (SelfRectTransform == null)
        {
            SelfRectTransform = this.transform as RectTransform;
        }
        if (selfCanvas == null)
        {
            selfCanvas = this.gameObject.GetComponent<Canvas>();
        }
    }
}
