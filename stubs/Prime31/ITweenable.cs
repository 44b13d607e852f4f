// Stand-in for Prime31 ZestKit: ITweenable, the base of src/Prime31/ZestKit/ITweenControl.cs (nothing implements it, so it declares nothing).
namespace Prime31.ZestKit
{
	public interface ITweenable
	{
	}
}
