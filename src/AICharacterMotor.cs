/// <summary>
/// The motor of a mob or pet, which its behaviour steers.
/// </summary>
public class AICharacterMotor : CharacterMotor
{
}
