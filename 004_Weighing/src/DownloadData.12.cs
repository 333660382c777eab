namespace Weighing
{
    public partial class DownloadData : SyraLixBase
    {
    }
}
