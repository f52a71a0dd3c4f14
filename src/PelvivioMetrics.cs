/*
 * Queues analytics events as JSON POST requests, sends them from Unity's per-frame update, and
 * keeps unsent events on disk between sessions. Each static Track method builds a parameter
 * dictionary and hands it to Post, which wraps it in a MetricPost whose constructor fills in
 * default fields. All posts share one static queue, so events can be tracked before any component
 * instance runs. Update moves every queued post on by one step per frame, drops the finished ones,
 * and pauses all sending behind a backoff after a failure. OnDestroy writes what remains to a
 * file, and the next Awake re-queues it and deletes the file.
 */
using UnityEngine;
using System.Collections.Generic;
using Pelvivio.JSON;

public class PelvivioMetrics : MonoBehaviour
{
	/// <summary>
	/// Removes the sub-second part by subtracting Ticks modulo one second (10,000,000 ticks of 100
	/// ns). For example, 12:00:05.7 has a remainder of 7,000,000 ticks and comes back as 12:00:05.
	/// </summary>
	public static System.DateTime GetUtcTimeTruncated()
	{
		var current_time = System.DateTime.UtcNow;

		// Truncate to seconds
		return current_time.AddTicks( -( current_time.Ticks % System.TimeSpan.FromSeconds( 1 ).Ticks ) );
	}

	public static string GetUtcTimeTruncatedString()
	{
		return DateTimeToServerString( GetUtcTimeTruncated() );
	}

	/// <summary>
	/// Quoting the separators keeps them literal, so a culture's own time separator cannot replace
	/// the colons. The result is yyyy-MM-ddTHH:mm:ss on a 24-hour clock, with no fraction and no
	/// zone suffix.
	/// </summary>
	public static string DateTimeToServerString( System.DateTime time )
	{
		return time.ToString( "yyyy'-'MM'-'dd'T'HH':'mm':'ss" );
	}

	/// <summary>
	/// While a backoff exists it is advanced by the frame time, and nothing is processed until it
	/// reports ReadyToRetry. A single failure therefore holds back the whole queue, not just the
	/// failed post.
	/// </summary>
	void Update()
	{
		if ( m_Retry != null )
		{
			m_Retry.Update( Time.deltaTime );

			if ( !m_Retry.ReadyToRetry )
			{
				return;
			}
		}

		// The list is rebuilt instead of edited inside the foreach, because removing from a List
		// while enumerating it throws. Done posts are simply not copied over.
		var new_queue = new List<MetricPost>();
		foreach ( var metric in m_MetricPostQueue )
		{
			MetricPost.ProcessResult result = metric.Process();
			// Busy posts are still in flight, and Error posts have reset their request for another
			// attempt. Both stay queued in their original order.
			if ( result == MetricPost.ProcessResult.Busy || result == MetricPost.ProcessResult.Error )
			{
				new_queue.Add( metric );
			}
			if ( result == MetricPost.ProcessResult.Error )
			{
				// Only the first Error creates a backoff; later ones keep the existing one. A Done
				// processed later in the same pass sets it back to null, so sending resumes next
				// frame.
				if ( m_Retry == null )
				{
					m_Retry = new PelvivioBackend.RetryWithExponentialBackoff();
				}
			}
			else if ( result == MetricPost.ProcessResult.Done )
			{
				m_Retry = null; // Reset it so the next upload attempt doesn't get delayed for no reason after a failure
			}
		}
		m_MetricPostQueue = new_queue;
	}

	/// <summary>
	/// Each saved entry must be a dictionary with a string under "metric" and a dictionary under
	/// "params", as Serialise writes it; any other shape throws on the casts. The saved params
	/// already hold time and the other defaults, so the constructor keeps them, and a resent event
	/// keeps its original time.
	/// </summary>
	void Awake()
	{
		if ( PelvivioFileHelpers.IsExisting( METRICS_FILE, false ) )
		{
			List<System.Object> saved_metrics = PelvivioFileHelpers.LoadListFromDisk( METRICS_FILE, true, false );

			foreach ( Dictionary<string, System.Object> metric_data in saved_metrics )
			{
				var metric_name = ( string )metric_data[ "metric" ];
				var metric_parameters = ( Dictionary<string, System.Object> )metric_data[ "params" ];

				Post( metric_name, metric_parameters );
			}

			// Deleting the file once it is loaded stops events sent in this session from being
			// loaded again. Events still unsent are written back by OnDestroy.
			PelvivioFileHelpers.Kill( METRICS_FILE, false );
		}
	}

	/// <summary>
	/// Saves every queued post, including those whose request is in flight and may still succeed,
	/// so they are posted again after the next Awake.
	/// </summary>
	void OnDestroy()
	{
		var save_data = new List<System.Object>( m_MetricPostQueue.Count );
		foreach ( var metric in m_MetricPostQueue )
		{
			save_data.Add( metric.Serialise() );
		}

		PelvivioFileHelpers.SaveListToDisk( METRICS_FILE, save_data, true );
	}

	/// <summary>
	/// One queued event. It holds the metric name, which is appended to the base URL as the
	/// endpoint, its parameters, and the request currently sending them.
	/// </summary>
	private class MetricPost
	{
		private const string DefaultBaseUrl = "https://metrics-backend.example/_ah/api/redball_tracking/v1/";
		// The environment variable PELVIVIO_METRICS_URL points the posts at another backend.
		private static string BaseUrl
		{
			get { return System.Environment.GetEnvironmentVariable( "PELVIVIO_METRICS_URL" ) ?? DefaultBaseUrl; }
		}
		private static readonly Dictionary<string, string> Header;

		private readonly string m_Metric;
		/// <summary>
		/// This is the caller's dictionary itself, not a copy, so the defaults added by the
		/// constructor also appear in it.
		/// </summary>
		private readonly Dictionary<string, System.Object> m_MetricParameters;
		/// <summary>
		/// This is null before the first Process and again after a failed attempt. Process creates
		/// a new request whenever it finds it null.
		/// </summary>
		private WWW m_Request;

		/// <summary>
		/// Each standard field is filled only when absent, so values from a Track method or from a
		/// reloaded save take precedence over the defaults.
		/// </summary>
		public MetricPost( string metric, Dictionary<string, System.Object> metric_parameters )
		{
			m_Metric = metric;
			m_MetricParameters = metric_parameters;

			// Add the platform as a default, as they be overwritten if passed in
			if ( !m_MetricParameters.ContainsKey( "platform" ) )
			{
				m_MetricParameters[ "platform" ] = PelvivioPlatform.GetPlatform();
			}

			// Add in the time as another default, ensuring it's formatted in the server's preferred way
			if ( !m_MetricParameters.ContainsKey( "time" ) )
			{
				m_MetricParameters[ "time" ] = PelvivioMetrics.GetUtcTimeTruncatedString();
			}
			else
			{
				// A supplied time must be a string or the cast throws. Replacing the space turns
				// "date time" text into the same T-separated form that DateTimeToServerString
				// produces.
				string utc_raw = ( string )m_MetricParameters[ "time" ];
				string utc_s = utc_raw.Replace( ' ', 'T' );
				m_MetricParameters[ "time" ] = utc_s;
			}

			if ( !m_MetricParameters.ContainsKey( "unity_id" ) )
			{
				m_MetricParameters[ "unity_id" ] = PelvivioBackend.GetUnityUserId();
			}

			if ( !m_MetricParameters.ContainsKey( "build_date" ) )
			{
				m_MetricParameters[ "build_date" ] = BuildNumber.GetScriptBuildDateTime();
			}

			if ( !m_MetricParameters.ContainsKey( "build_version" ) )
			{
				m_MetricParameters[ "build_version" ] = BuildNumber.GetBuildVersion();
			}
		}

		static MetricPost()
		{
			Header = new Dictionary<string, string>();
			Header[ "Content-Type" ] = "application/json";
		}

		/// <summary>
		/// Produces the entry shape that Awake reads back.
		/// </summary>
		public Dictionary<string, System.Object> Serialise()
		{
			var dictionary = new Dictionary<string, System.Object>();
			dictionary[ "metric" ] = m_Metric;
			dictionary[ "params" ] = m_MetricParameters;

			return dictionary;
		}

		/// <summary>
		/// Each call starts a request if none exists, reports Busy while it is in flight, or
		/// reports the outcome. Any non-empty error text counts as a failure.
		/// </summary>
		public ProcessResult Process()
		{
			var result = ProcessResult.Busy;

			if ( m_Request == null )
			{
				string post_data = Json.Serialize( m_MetricParameters );
				// BaseUrl is read here, so the environment variable is checked again for every new
				// request, retries included.
				m_Request = new WWW( BaseUrl + m_Metric, System.Text.Encoding.UTF8.GetBytes( post_data ), Header );
			}

			if ( m_Request.isDone )
			{
				result = string.IsNullOrEmpty( m_Request.error ) ? ProcessResult.Done : ProcessResult.Error;
				if ( result == ProcessResult.Error )
				{
					Debug.LogWarning( "Metrics Error: " + m_Request.error );
					m_Request.Dispose();
					m_Request = null; // Retry by recreating the request
				}
				else
				{
					m_Request.Dispose();
				}
			}

			return result;
		}

		public enum ProcessResult
		{
			Busy,
			Done,
			Error,
		}
	}

	//============================================================================================
	// Facebook events
	//============================================================================================
	public static void TrackFacebookConnect( int max_level_completed, int number_of_friends, int number_of_friends_with_installs )
	{
		var metric = "trackFacebookConnect";
		var metric_parameters = new Dictionary<string, System.Object>();

		metric_parameters.Add( "max_level_completed", max_level_completed );
		metric_parameters.Add( "nb_friends", number_of_friends );
		metric_parameters.Add( "nb_friends_installed", number_of_friends_with_installs );

		Post( metric, metric_parameters );
	}

	//============================================================================================
	public static void TrackFacebookRequest( string request, int recipient_count, int data = 0 )
	{
		var metric = "trackFacebookRequest";
		var metric_parameters = new Dictionary<string, System.Object>();

		metric_parameters.Add( "request", request );
		metric_parameters.Add( "recipient_count", recipient_count );
		metric_parameters.Add( "data", data );

		Post( metric, metric_parameters );
	}

	//============================================================================================
	// Grind events
	//============================================================================================
	public static void TrackPremiumPurchase( string premium_id, string currency, float amount, int max_level_completed, string billing_platform, bool first_purchase )
	{
		var metric = "trackPremiumPurchase";
		var metric_parameters = new Dictionary<string, System.Object>();

		metric_parameters.Add( "premium_id", premium_id );
		metric_parameters.Add( "max_level_completed", max_level_completed );
		metric_parameters.Add( "first_purchase", first_purchase );
		metric_parameters.Add( "currency", currency );
		metric_parameters.Add( "amount", amount );
		metric_parameters.Add( "billing_platform", billing_platform );

		Post( metric, metric_parameters );
	}

	//============================================================================================
	public static void TrackProductPurchase( ProductSpecification product )
	{
		var metric = "trackProductPurchase";
		var metric_parameters = new Dictionary<string, System.Object>();

		metric_parameters.Add( "product_id", product.Id );
		// Price and currency are sent as ToString text, unlike the float amount in
		// TrackPremiumPurchase.
		metric_parameters.Add( "amount", product.Price.ToString() );
		metric_parameters.Add( "currency", product.Currency.ToString() );

		Post( metric, metric_parameters );
	}

	//============================================================================================
	// Item events
	//============================================================================================
	public static void TrackItemUsed( string item_id )
	{
		string metric = "trackItemUsed";
		var metric_parameters = new Dictionary<string, System.Object>();

		metric_parameters.Add( "item_used", item_id );

		Post( metric, metric_parameters );
	}

	public static void TrackCollectGrind( int grind_generator, int grind_before, int grind_collected )
	{
		var metric = "trackCollectGrind";
		var metric_parameters = new Dictionary<string, System.Object>();

		metric_parameters.Add( "grind_generator", grind_generator );
		metric_parameters.Add( "grind_before", grind_before );
		metric_parameters.Add( "grind_collected", grind_collected );

		Post( metric, metric_parameters );
	}

	//============================================================================================
	// Level events
	//============================================================================================
	public static void TrackLevelEnd( int level_number, int elapsed_ms, bool player_won )
	{
		var metric = "trackLevelEnd";
		var metric_parameters = new Dictionary<string, System.Object>();

		metric_parameters.Add( "level_index", level_number );
		metric_parameters.Add( "elapsed_ms", elapsed_ms );
		metric_parameters.Add( "win", player_won );

		Post( metric, metric_parameters );
	}

	public static void TrackLevelStart( int level_number, string level_name )
	{
		var metric = "trackLevelStart";
		var metric_parameters = new Dictionary<string, System.Object>();

		metric_parameters.Add( "level_index", level_number );
		metric_parameters.Add( "name", level_name );

		Post( metric, metric_parameters );
	}

	//============================================================================================
	// Loading events
	//============================================================================================
	public static void TrackLoadingStep( string step_name, int elapsed_ms )
	{
		// Server side maximum length
		step_name = step_name.Substring( 0, Mathf.Min( step_name.Length, 20 ) ).ToLower().Replace( ' ', '_' );

		// By this point step_name has been cut to 20 characters, lowercased, and had its spaces
		// replaced with underscores, so "Loading Main Menu Assets" becomes "loading_main_menu_as".
		// A null name throws before anything is queued.
		string metric = "trackLoadingStep";
		var metric_parameters = new Dictionary<string, System.Object>();

		metric_parameters.Add( "step_name", step_name );
		metric_parameters.Add( "elapsed_ms", elapsed_ms );

		Post( metric, metric_parameters );
	}

	//============================================================================================
	// Lifetime events
	//============================================================================================
	public static void TrackStartGame( bool fresh_install )
	{
		var metric = "trackStartGame";
		var metric_parameters = new Dictionary<string, System.Object>();

		metric_parameters.Add( "install", fresh_install );

		Post( metric, metric_parameters );
	}

	public static void TrackLanguage( string system_language, string locale_used )
	{
		var metric = "trackLanguage";
		var metric_parameters = new Dictionary<string, System.Object>();

		metric_parameters.Add( "system_language", system_language );
		metric_parameters.Add( "locale_used", locale_used );

		Post( metric, metric_parameters );
	}

	public static void TrackStateStart( string state_name )
	{
		var metric = "trackStateStart";
		var metric_parameters = new Dictionary<string, System.Object>();

		metric_parameters.Add( "state_name", state_name );

		Post( metric, metric_parameters );
	}
	//============================================================================================
	public static void TrackStateEnd( string state_name, int elapsed_ms )
	{
		var metric = "trackStateEnd";
		var metric_parameters = new Dictionary<string, System.Object>();

		metric_parameters.Add( "state_name", state_name );
		metric_parameters.Add( "elapsed_ms", elapsed_ms );

		Post( metric, metric_parameters );
	}

	//============================================================================================
	// Tutorial Events
	//============================================================================================
	public static void TrackTutorialStep( string step_name, int elapsed_ms )
	{
		// Server side maximum length
		step_name = step_name.Substring( 0, Mathf.Min( step_name.Length, 20 ) ).ToLower().Replace( ' ', '_' );

		// Uses the same 20-character, lowercase, underscore normalisation as TrackLoadingStep.
		var metric = "trackTutorialStep";
		var metric_parameters = new Dictionary<string, System.Object>();

		metric_parameters.Add( "step_name", step_name );
		metric_parameters.Add( "elapsed_ms", elapsed_ms );

		Post( metric, metric_parameters );
	}

	//============================================================================================
	private static void Post( string metric, Dictionary<string, System.Object> parameters )
	{
		// Only queues the event; sending starts at the next Update. The constructor adds "time"
		// here, so it records when the event was posted, not when it is sent.
		m_MetricPostQueue.Add( new MetricPost( metric, parameters ) );
	}

	private const string METRICS_FILE = "metrics.dat";

	/// <summary>
	/// Update replaces this list each frame instead of clearing it.
	/// </summary>
	private static List<MetricPost> m_MetricPostQueue = new List<MetricPost>();
	/// <summary>
	/// Null means no backoff is active, and posts are processed every frame.
	/// </summary>
	private static PelvivioBackend.RetryWithExponentialBackoff m_Retry = null;
}
