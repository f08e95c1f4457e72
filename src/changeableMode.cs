/// <summary>
/// Two named states, normal and forzado.
/// </summary>
public enum changeableMode
{
	normal,
	forzado
}
