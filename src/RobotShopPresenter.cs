internal sealed class RobotShopPresenter : Svelto.ES.Legacy.IComponent
{
}
