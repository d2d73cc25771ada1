/// <summary>
/// Namespaces that some scripts import with `using` and that hold nothing they call:
/// ProtoSerializer (PauseMenu, ShopKeeper) and PreviousEnums (SketchAmmo, SketchGun,
/// ShipControls, SpawnScript, OverloadStar, TetrisBoss).
/// </summary>
namespace ProtoSerializer {
}

namespace PreviousEnums {
}
