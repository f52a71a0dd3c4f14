/// <summary>
/// The maths a PelvivioPIDController needs on its value type.
/// </summary>
public interface PelvivioPIDCalculator<T>
{
	T Add( T a, T b );
	T Subtract( T a, T b );
	T Multiply( T a, float b );
	T Zero();
}
