namespace Alsanor.Hex4
{
	/// <summary>
	/// The game HUD's objective row: like ObjectiveCollectionView (the HUD's mediator puts what is
	/// left into the display text), but a reached objective hides its count and shows only the done
	/// mark.
	/// </summary>
	public class ObjectiveCollectionView_New : ObjectiveCollectionView
	{
		protected override void ShowSlot(int index, ObjectiveProgress objective)
		{
			base.ShowSlot(index, objective);
			UILabel label = Get(labels, index);
			if (label != null)
			{
				NGUITools.SetActive(label.gameObject, objective.collected < objective.target);
			}
		}
	}
}
