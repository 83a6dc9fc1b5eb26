// Stand-in for IfacesEnumsStructsClasses, the IE engine's MSHTML interfaces. There is no IE
// engine here (a WebBrowser document stays null), so these are the called members only.
namespace IfacesEnumsStructsClasses
{
    public interface IHTMLDocument2
    {
        IHTMLStyleSheet createStyleSheet(string bstrHref, int lIndex);
    }

    public interface IHTMLStyleSheet
    {
        string cssText { get; set; }
    }

    public interface IHTMLScriptElement
    {
        string text { get; set; }
    }
}
