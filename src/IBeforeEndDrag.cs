/// <summary>
/// Called by UIDragableElement before a dragged element snaps back.
/// </summary>
public interface IBeforeEndDrag
{
    void BeforeEndDrag();
}
