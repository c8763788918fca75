/// <summary> A button whose message carries a string, such as a unit or ammo name. </summary>
public class KGuiString : KGuiParam<string>
{
}
