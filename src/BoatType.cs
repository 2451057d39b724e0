/// <summary>
/// Boat kinds in index order; Game casts boat indexes 0 to 3 to them.
/// </summary>
public enum BoatType
{
	wood,
	inflatable,
	surfboard,
	jetski
}
