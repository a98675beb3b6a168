namespace Brideno.Plugins
{
	public interface IPO_LM_MarkMakerControl
	{
		void SetModel(PO_LM_MarkMakerModel model);
	}
}
