/// <summary>
/// A button of a selectionGroupGC: frame 1 shows it selected, and pressing it makes it the group's
/// userValue. Its label is its "txt" child.
/// </summary>
public class selectButtonGC : newSprite
{
	protected bool m_selected;

	public virtual bool selected {
		get { return m_selected; }
		set {
			m_selected = value;
			gotoAndStop(value ? 1 : 0);
		}
	}

	public override string text {
		get { return getChildByName("txt").text; }
		set { getChildByName("txt").text = value; }
	}

	protected override void OnMouseUpAsButton() {
		if (enable && gameObject.active && parent is selectionGroupGC)
			parent.userValue = this;
		base.OnMouseUpAsButton();
	}
}
