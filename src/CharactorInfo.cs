/// <summary>
/// One character's ball and stats. Stats run from 0 to ConstantValues.StatusMaxValue; ballMass
/// is in kilograms (under 5 is a light ball, 6 or more a heavy one).
/// </summary>
public class CharactorInfo
{
	public string name = string.Empty;
	public bool unlock;
	public string ballName = string.Empty;
	public float ballMass;
	public int power;
	public int spin;
	public int technique;
	public int love;

	public CharactorInfo Clone()
	{
		return (CharactorInfo)MemberwiseClone();
	}
}
