/// <summary> A button whose message carries an int, such as a row index. </summary>
public class KGuiInt : KGuiParam<int>
{
}
