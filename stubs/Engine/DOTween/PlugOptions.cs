// Stand-in for DOTween's DG.Tweening.Plugins.Options: the option types that name a TweenerCore's kind.
namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }

    public struct VectorOptions { }

    public struct ColorOptions { }

    public struct QuaternionOptions { }
}
