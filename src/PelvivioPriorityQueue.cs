/*
 * Keeps items in an array sorted ascending by CompareTo, so the largest item sits at the end.
 * Enqueue binary-searches for the insertion point and shifts later items right, while Dequeue
 * takes the last item. Clear only resets the count and leaves old items to be overwritten. The
 * static Test methods check counts, contents and order on int queues and log each result.
 */
using UnityEngine;
using System;
using System.Collections;

public class PelvivioPriorityQueue<T> where T : IComparable<T> 
{
	/// <summary>
	/// capacity is both the starting size and the step by which the array grows, so it must be at
	/// least 1. With a capacity of 10, the eleventh item grows the array to 20.
	/// </summary>
	public PelvivioPriorityQueue( int capacity = 10 )
	{
		m_InitialCapacity = capacity;
		m_Data = new T[m_InitialCapacity];
    }

	public void Clear()
    {
        m_Count = 0;
    }

    /// <summary>
    /// Array.BinarySearch can land on any of several items that compare equal, so when that item is
    /// not Equals, the neighbours that still compare equal are scanned in both directions. A plain
    /// miss returns the search's negative complement, and a miss among equal items returns -1;
    /// Contains only tests for a negative value.
    /// </summary>
    public int FindIndex( T item )
    {
        int index = Array.BinarySearch(m_Data, 0, m_Count, item);
        if (index >= 0)
        {
            if (!m_Data[index].Equals(item))
            {
                for (int i = index + 1; i < m_Count && m_Data[i].CompareTo(item) == 0; ++i)
                {
                    if (m_Data[i].Equals(item))
                    {
                        return i;
                    }
                }
                for (int i = index - 1; i >= 0 && m_Data[i].CompareTo(item) == 0; --i)
                {
                    if (m_Data[i].Equals(item))
                    {
                        return i;
                    }
                }
                index = -1;
            }
        }

        return index;
    }

	public bool Contains( T item )
    {
        return FindIndex( item ) >= 0;
    }

	/// <summary>
	/// Takes a position from 0 to Count - 1, not an item, and shifts later items left. Removing
	/// index 1 from [3 4 6] leaves [3 6], and removing the last index copies nothing.
	/// </summary>
	public void Remove(int item_at_index)
    {
        Array.Copy(m_Data, item_at_index + 1, m_Data, item_at_index, m_Count - item_at_index - 1); // The last one where overwritten when doing +1
        m_Count -= 1;
    }

	public void Enqueue(T item)
    {
        m_Count += 1;
        if (m_Count > m_Data.Length)
        {
            Array.Resize(ref m_Data, m_Data.Length + m_InitialCapacity);
        }

        if (m_Count == 1)
        {
            m_Data[0] = item;
            return;
        }

        // The count was already raised, so the search covers only the items already held. A miss
        // returns the complement of the insertion point: inserting 2 into [1 3 4] gives ~1, so 3
        // and 4 move up and 2 lands at index 1.
        int shift_index = Array.BinarySearch(m_Data, 0, m_Count - 1, item);
        if (shift_index < 0)
        {
            shift_index = ~shift_index;
        }
        // We're not copying over anything if we're last anyway
        if (shift_index == m_Count - 1)
        {
            m_Data[m_Count - 1] = item;
        }
        else // Shift items right wards
        {
            Array.Copy(m_Data, shift_index, m_Data, shift_index + 1, m_Count - shift_index - 1);
            m_Data[shift_index] = item;
        }
    }

	/// <summary>
	/// out_array must hold at least Count items, which are copied in ascending order.
	/// </summary>
	public void CopyTo( T[] out_array )
	{
        Array.Copy(m_Data, out_array, m_Count);
	}

	/// <summary>
	/// Removes and returns the largest item. Count must be above 0, otherwise the read index
	/// becomes -1 and throws.
	/// </summary>
	public T Dequeue()
	{
		m_Count -= 1;
        return m_Data[m_Count];
	}

	public int Count
	{
		get
		{
			return m_Count;
		}
	}

	public static void TestResult( bool success, string test_description, PelvivioPriorityQueue<int> pq )
	{
		string message = test_description + " " + pq;
		if ( success )
		{
			Debug.Log( message );
		}
		else
		{
			Debug.LogError( message );
		}
	}

	public static string IntArrayToString(int[] array)
	{
		string result_string = "[ ";
		for( int index = 0; index < array.Length; ++index )
		{
			result_string += array[ index ] + " ";
		}
		result_string += "]";

		return result_string;
	}

	/// <summary>
	/// Random values from 0 to 9, with 11, 10 and 9 fixed at indices 0 to 2, make 11 the maximum
	/// and the first item enqueued. After it is dequeued, the minimum must remain and the next
	/// dequeue must return the largest value left.
	/// </summary>
	public static void Test2( PelvivioPriorityQueue<int> pq )
	{
		int random_array_length = 10;
		var random_array = new int[ random_array_length ];
		for( int index = 0; index < random_array.Length; ++index )
		{
			int random_int = UnityEngine.Random.Range( 0, 10 );
			random_array[ index ] = random_int;
		}
		random_array[ 2 ] = 9;
		random_array[ 1 ] = 10; // Ensuring duplicate at the end
		random_array[ 0 ] = 11; // Ensuring extreme max at the beginning
		Debug.Log( "Using array: " + IntArrayToString( random_array ) );

		// Populating the Priority Queue
		for( int index = 0; index < random_array.Length; ++index )
		{
			pq.Enqueue( random_array[ index ] );
		}

		int max = Mathf.Max( random_array );
		int min = Mathf.Min( random_array );

		TestResult( pq.Count == random_array.Length, "pq.Count == random_array.Length", pq );
		TestResult( pq.Contains( max ), "pq.Contains(max)", pq );
		TestResult( pq.Contains( min ), "pq.Contains(min)", pq );

		TestResult( pq.Dequeue() == max, "pq.Dequeue() == max", pq );
		TestResult( pq.Contains( min ), "pq.Contains(min)", pq );
		TestResult( !pq.Contains( max ), "!pq.Contains(max)", pq );
		TestResult( pq.Count == random_array.Length - 1, "pq.Count == random_array.Length - 1", pq );

		var other_random_array = new int[ random_array_length - 1 ];
		pq.CopyTo( other_random_array );

		int new_max = Mathf.Max( other_random_array );
		int new_min = Mathf.Min( other_random_array );

		TestResult( new_min == min, "new_min == min", pq );
		TestResult( pq.Contains( min ), "pq.Contains(min)", pq );
		TestResult( !pq.Contains( max ), "!pq.Contains(max)", pq );
		TestResult( pq.Contains( new_max ), "pq.Contains(new_max)", pq );
		TestResult( pq.Dequeue() == new_max, "pq.Dequeue() == new_max", pq );
		TestResult( pq.Contains( min ), "pq.Contains(min)", pq );
		TestResult( !pq.Contains( max ), "!pq.Contains(max)", pq );
	}

	/// <summary>
	/// Enqueuing 3, 6, 1 and 4 must give [1 3 4 6]. Removing index 0 and then index 1 twice must
	/// leave [3 4 6], then [3 6], then [3].
	/// </summary>
	public static void Test3( PelvivioPriorityQueue<int> pq )
	{
		pq.Enqueue( 3 );
		pq.Enqueue( 6 );
		pq.Enqueue( 1 );
		pq.Enqueue( 4 );

		int[] temp = new int[ 4 ];
		pq.CopyTo( temp );
		TestResult( pq.Count == 4, "pq.Count == 4", pq );
		TestResult( temp[ 0 ] == 1, "pq[0] == 1", pq );
		TestResult( temp[ 1 ] == 3, "pq[1] == 3", pq );
		TestResult( temp[ 2 ] == 4, "pq[2] == 4", pq );
		TestResult( temp[ 3 ] == 6, "pq[3] == 6", pq );

		pq.Remove(0);
		pq.CopyTo( temp );
        TestResult( pq.Count == 3, "pq.Count == 3", pq );
		TestResult( temp[ 0 ] == 3, "pq[0] == 3", pq );
		TestResult( temp[ 1 ] == 4, "pq[1] == 4", pq );
		TestResult( temp[ 2 ] == 6, "pq[2] == 6", pq );

		pq.Remove( 1 );
		pq.CopyTo( temp );
		TestResult( pq.Count == 2, "pq.Count == 2", pq );
		TestResult( temp[ 0 ] == 3, "pq[0] == 3", pq );
		TestResult( temp[ 1 ] == 6, "pq[1] == 6", pq );

		pq.Remove( 1 );
		pq.CopyTo( temp );
		TestResult( pq.Count == 1, "pq.Count == 1", pq );
		TestResult( temp[ 0 ] == 3, "pq[0] == 3", pq );
	}

	/// <summary>
	/// Runs the same checks as Test2, with 9, 10 and 11 at indices 0 to 2, so the maximum is the
	/// third item enqueued.
	/// </summary>
	public static void Test1( PelvivioPriorityQueue<int> pq )
	{
		int random_array_length = 10;
		var random_array = new int[ random_array_length ];
		for( int index = 0; index < random_array.Length; ++index )
		{
			int random_int = UnityEngine.Random.Range( 0, 10 );
			random_array[ index ] = random_int;
		}
		random_array[ 0 ] = 9;
		random_array[ 1 ] = 10; // Ensuring duplicate at the end
		random_array[ 2 ] = 11; // Ensuring extreme max at the beginning
		Debug.Log( "Using array: " + IntArrayToString( random_array ) );

		// Populating the Priority Queue
		for( int index = 0; index < random_array.Length; ++index )
		{
			pq.Enqueue( random_array[ index ] );
		}

		int max = Mathf.Max( random_array );
		int min = Mathf.Min( random_array );

		TestResult( pq.Count == random_array.Length, "pq.Count == random_array.Length", pq );
		TestResult( pq.Contains( max ), "pq.Contains(max)", pq );
		TestResult( pq.Contains( min ), "pq.Contains(min)", pq );

		TestResult( pq.Dequeue() == max, "pq.Dequeue() == max", pq );
		TestResult( pq.Contains( min ), "pq.Contains(min)", pq );
		TestResult( !pq.Contains( max ), "!pq.Contains(max)", pq );
		TestResult( pq.Count == random_array.Length - 1, "pq.Count == random_array.Length - 1", pq );

		var other_random_array = new int[ random_array_length - 1 ];
		pq.CopyTo( other_random_array );

		int new_max = Mathf.Max( other_random_array );
		int new_min = Mathf.Min( other_random_array );

		TestResult( new_min == min, "new_min == min", pq );
		TestResult( pq.Contains( min ), "pq.Contains(min)", pq );
		TestResult( !pq.Contains( max ), "!pq.Contains(max)", pq );
		TestResult( pq.Contains( new_max ), "pq.Contains(new_max)", pq );
		TestResult( pq.Dequeue() == new_max, "pq.Dequeue() == new_max", pq );
		TestResult( pq.Contains( min ), "pq.Contains(min)", pq );
		TestResult( !pq.Contains( max ), "!pq.Contains(max)", pq );
	}

	/// <summary>
	/// Reuses one queue with Clear between the tests, which also checks that refilling a cleared
	/// array works.
	/// </summary>
	public static void Test()
	{
		var pq = new PelvivioPriorityQueue<int>();

		Test1( pq );
		pq.Clear();

		Test2( pq );
		pq.Clear();

		Test1( pq );
		pq.Clear();

		Test3( pq );
	}

	public override string ToString()
    {
        string print_s = "[PelvivioPriorityQueue] [ ";
        for( int index = 0; index < m_Count; ++index )
        {
            print_s += m_Data[ index ] + " ";
        }
        print_s += "]";
        return print_s;
    }

    private T[] m_Data;
	private int m_Count; // Current size
	private int m_InitialCapacity;
}
