/// <summary>
/// Purchase effect hook that can also be bound to a grid item.
/// </summary>
public interface IInAppProductEffect {
	void OnPurchase(InAppProductSpecifics iaps);
	void LinkWithGridItem(InAppGridItem iag, InAppProductSpecifics iaps);
	void ForceGridItemRefresh();
}
