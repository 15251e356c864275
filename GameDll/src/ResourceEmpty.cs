/// <summary>
/// Resource that ignores downloaded bundles and produces InstanceEmpty instances.
/// </summary>
internal class ResourceEmpty : IRenderResource
{
	internal override void OnDownloadComplete(UnityEngine.AssetBundle assetBundle) { }
	protected override IRenderInstance OnCreateInstance()
	{
		return new InstanceEmpty();
	}
}
