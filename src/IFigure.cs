/// <summary>
/// A level's fighter: each call plays its clip and returns how long it lasts, in seconds.
/// </summary>
public interface IFigure
{
	float ReleaseAttack();
	float ReleaseHit();
}
