// Stand-in for the COM interop type SHDocVw.WebBrowser of the Windows browser, which no package
// serves. CreateIssueBrowser declares a field of this type; nothing here does any work.
namespace SHDocVw
{
    public interface WebBrowser
    {
    }
}
