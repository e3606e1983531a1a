#:project src/CustomRadios.csproj
// Plays the loader and the game for one level
var mod = new CustomRadios.CustomRadios();
mod.OnApplicationStart();
mod.OnSceneWasInitialized(1, "level");
foreach (var item in ModThatIsNotMod.SpawnMenu.items)
    Console.WriteLine("Spawn menu: " + item.title);
