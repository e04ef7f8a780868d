/*
 * Before the normal scene switches to free play, this calls ReplaceItemImageOnChangeScene for the
 * id pairs (2, 12), (3, 13), (4, 14) and (5, 15). WolvesSpinResult applies the same pairs to
 * free-spin results.
 */
namespace TalviVan.wolves
{
    public class WolvesNormalUILogicController : NormalUILogicController
    {
        public override void SwitchFreeScene()
        {
            RotationController.Instance.ReplaceItemImageOnChangeScene(2, 12);
            RotationController.Instance.ReplaceItemImageOnChangeScene(3, 13);
            RotationController.Instance.ReplaceItemImageOnChangeScene(4, 14);
            RotationController.Instance.ReplaceItemImageOnChangeScene(5, 15);
            base.SwitchFreeScene();
        }
    }
}
