// a stand-in for DOTween, whose namespace a script names and nothing calls: not the package
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
