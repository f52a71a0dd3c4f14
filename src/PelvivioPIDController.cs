/*
 * Computes a PID control signal for any type that a calculator can add, subtract, scale by a float
 * and zero; the Vector2 and Vector3 calculators do this for Unity vectors. Update records error
 * samples, and GetOutput weights the stored terms by the gains.
 */
using UnityEngine;

public class PelvivioPIDCalculatorVector2 : PelvivioPIDCalculator<Vector2>
{
	public Vector2 Add(Vector2 a, Vector2 b)
	{
		return a + b;
	}

	public Vector2 Subtract(Vector2 a, Vector2 b)
	{
		return a - b;
	}

	public Vector2 Multiply(Vector2 a, float b)
	{
		return a * b;
	}

	public Vector2 Zero()
	{
		return Vector2.zero;
	}
};

public class PelvivioPIDCalculatorVector3 : PelvivioPIDCalculator<Vector3>
{
	public Vector3 Add(Vector3 a, Vector3 b)
	{
		return a + b;
	}

	public Vector3 Subtract(Vector3 a, Vector3 b)
	{
		return a - b;
	}

	public Vector3 Multiply(Vector3 a, float b)
	{
		return a * b;
	}

	public Vector3 Zero()
	{
		return Vector3.zero;
	}
};

public class PelvivioPIDController<T>
{
	/// <summary>
	/// buffer_size must be at least 1, because Update always writes to m_Buffer. The calculator is
	/// set before Clear, which needs it.
	/// </summary>
	public PelvivioPIDController( PelvivioPIDCalculator<T> calculator, float p = 0, float i = 0, float d = 0, uint buffer_size = 16 )
	{
		SetGain( p, i, d );
		m_Buffer = new T[ buffer_size ];
		m_Calculator = calculator;

		Clear();
	}

	public void Clear()
	{
		m_Index = 0;
		m_P = m_Calculator.Zero();
		m_I = m_Calculator.Zero();
		m_D = m_Calculator.Zero();
		for ( int i = 0; i < m_Buffer.Length; ++i )
		{
			m_Buffer[ i ] = m_Calculator.Zero();
		}
	}

	public void SetGain( float p, float i, float d )
	{
		m_PGain = p;
		m_IGain = i;
		m_DGain = d;
	}

	/// <summary>
	/// The integral is the sum of the last buffer_size error-times-delta_time values, so it covers
	/// a sliding window. The derivative compares against the previous call's error: straight after
	/// Clear, an error of 2 over 0.5 s gives 4. A non-positive delta_time is ignored so nothing is
	/// divided by zero.
	/// </summary>
	public void Update( T expected, T actual, float delta_time )
	{
		if ( delta_time <= 0 )
		{
			return;
		}

		float inv_delta_time = 1.0f / delta_time;       // As we don't know exactly what calculator will be used by this controller 
														// we don't know if we'll be able to (first) multiply by the delta_time 
														// and then divide by it instead with increased accuracy.

		T delta = m_Calculator.Subtract( expected, actual );

		//Proportional
		m_Buffer[ m_Index ] = m_Calculator.Multiply( delta, delta_time );
		m_Index = ++m_Index % m_Buffer.Length;

		//Integral
		m_I = m_Buffer[ 0 ];
		for ( int i = 1; i < m_Buffer.Length; ++i )
		{
			m_I = m_Calculator.Add( m_I, m_Buffer[ i ] );
		}

		//Derivative
		m_D = m_Calculator.Multiply( m_Calculator.Subtract( delta, m_P ), inv_delta_time );

		m_P = delta;
	}

	public T GetOutput()
	{
		return m_Calculator.Add( m_Calculator.Add( m_Calculator.Multiply( m_P, m_PGain ),
														m_Calculator.Multiply( m_I, m_IGain ) ),
														m_Calculator.Multiply( m_D, m_DGain ) );
	}

	private T[] m_Buffer;
	private int m_Index;

	private T m_P;
	private T m_I;
	private T m_D;

	private float m_PGain;
	private float m_IGain;
	private float m_DGain;

	private PelvivioPIDCalculator<T> m_Calculator;
}
