// Stand-in for DOTween (DG.Tweening): the scripts only import it.
namespace DG.Tweening
{
}
