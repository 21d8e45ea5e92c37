// Stand-in for DG.Tweening, a tweening library: the scripts import the namespace and call nothing
// in it.
namespace DG.Tweening
{
}
