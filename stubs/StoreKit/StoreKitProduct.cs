// Stand-in for the store plug-in's product record, which cannot be had here. Nothing fills the
// product list, so the catalog keeps answering unpaid.
public class StoreKitProduct
{
	public string productIdentifier;
	public string price;
}
