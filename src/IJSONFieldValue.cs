/// <summary>
/// One method, Serialize, returning the value as a string.
/// </summary>
public interface IJSONFieldValue
{
	string Serialize();
}
