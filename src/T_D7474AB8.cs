/// <summary>
/// Object activator keyed under its own class id; activates, deactivates and toggles its objects
/// as the activator T_5AFFB32B does.
/// </summary>
public class T_D7474AB8 : T_5AFFB32B
{
}
