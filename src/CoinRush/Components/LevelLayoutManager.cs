/*
 * Builds a level track by placing copies of segment objects end to end. A template list is chosen
 * on a new run, a start or revive piece goes in front, and each copy is placed so its start marker
 * meets the previous copy's end marker through the shared _next_position. The last copy is popped
 * from Layout and kept as EndSegment, whose finish line sets LevelSize. On the next run the old
 * copies are destroyed, but the old end segment survives as PreviousEndSegment until the coin
 * reaches index 1.
 */
using System.Collections.Generic;
using System.Linq;
using CoinRush.Data;
using CoinRush.Enums;
using CoinRush.Extensions;
using CoinRush.Utilities;
using HyperCasual.Data;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Components
{
    public class LevelLayoutManager : MonoBehaviour
    {
        public CommonSegmentData CommonSegments;

        public ColorSchemeMap SchemeMap;

        ////
        // Test Layouts
        ////

        [Header( "Test Layout" )]
        public List<GameObject> TestSegments;

        public SegmentListData TestSegmentList;

        public LevelSegmentListData TestPackage;

        public List<int> TestIndexes;

        ///+++
        // Public Properties
        ///+++

        public int CurrentSegmentIndex { get; private set; }

        public ColorSchemeData ColorScheme { get; private set; }

        public List<GameObject> LayoutTemplate { get; private set; }

        public List<GameObject> Layout { get; private set; }

        public float LevelSize { get; private set; }

        public LevelEndSegment EndSegment               { get; private set; }

        public LevelEndSegment PreviousEndSegment { get; private set; }

        public RunManager Run => RunManager.Instance;

        public RunStartType StartType => Run.StartType;

        /// <summary>
        /// Only TestPackage's target is checked here, but CreateLayoutTemplate also needs
        /// TestIndexes before it uses the package.
        /// </summary>
        public bool TestingSegmentsEnabled => TestPackage.Target != null;

        ///+++
        // Interface Methods
        ///+++

        public LevelLayoutManager SetCurrentSegmentIndex( int value )
        {
            Debug.LogFormat( "LevelLayoutManager::Setting Current::{0}" , value );

            CurrentSegmentIndex = value;

            return this;
        }

        public LevelEndSegment FindEndSegment()
        {
            // The end segment is popped from Layout when the level is generated and kept apart.
            return EndSegment;
        }

         ///++++
        // Initialization Methods
        ///++++

        public void Initialize()
        {
            SchemeMap = InstantiateData
                .Perform( SchemeMap );

            // Each segment the coin enters raises CurrentSegmentIndex, and calling Initialize
            // twice would subscribe twice and raise it by two.
            Coin.Instance
                .EnteringSegment += HandleCoinEnteredSegment;

            SchemeMap.UpdateLists();
        }

        public void HandleRunFailed()
        {
            Debug.Log( "LevelLayoutManager::Handling Run Failed" );

            // The references stay set after Destroy, so later null checks depend on Unity's
            // equality for destroyed objects.
            if ( EndSegment != null )
                Destroy( EndSegment.gameObject );
            
            if ( PreviousEndSegment != null )
                Destroy( PreviousEndSegment.gameObject );
        }

        public void InitializeInRun()
        {
            Debug.Log( "LevelLayoutManager::Initializing In Run" );

            // Hides the previous level's end wall, and the segment itself remains until
            // HandleCoinEnteredSegment destroys it.
            if ( PreviousEndSegment != null )
                PreviousEndSegment.Wall.SetActiveState( false );
        }

        public void InitializeForRun()
        {
            Debug.Log( "LevelLayoutManager::Initializing For Run" );

            // Resets placement, so the first copy's start marker lands on the world origin.
            _next_position = new Vector3( 0f , 0f , 0f );
						
			// Order matters: the old layout goes and its end is saved before GenerateSegments
			// replaces Layout and EndSegment, and CalculateLevelSize needs the new EndSegment.
			DestroyPreviousLayout();
            
            HandleNewRun();
            
            GenerateSegments();

            CalculateLevelSize();
        }

        private void HandleNewRun()
        {
            // Other start types reuse the ColorScheme and LayoutTemplate from the last new run, so
            // a revive rebuilds the same level.
            if ( StartType == RunStartType.New )
            {
                // A scheme picked through ColorSchemeSelection wins; otherwise the map chooses one
                // for the current level.
                ColorScheme = ColorSchemeSelection.Scheme
                    ?? SchemeMap.GetScheme( Run.GetComponent<LevelFunnelManager>().CurrentLevel );

                RenderSettings.fogColor = ColorScheme.FogColor;
                     
                Run.GetComponent<LevelCamaraManager>().MainCamera
                    .GetComponent<Camera>().backgroundColor = ColorScheme.BackgroundColor;
                   
            
                GenerateLayoutTemplate();
            }
        }
		
        private void HandleReviveRun()
        {
            if ( StartType == RunStartType.Revive )
            {
                Debug.Log( "LevelLayoutManager::Generating Layout Segments for revive" );

                var segments = LayoutTemplate.ToList();

                segments.InsertFirst( SelectStartSegment() );

                Layout = new List<GameObject>();

                while ( !segments.IsEmpty() )
                {
					GameObject target = segments.PopFirst();
					
					Segment new_segment = GenerateSegment( target )
						.AddMarkers()
						.UpdateScheme( ColorScheme );
					
					Layout.Add( new_segment.gameObject );

                }

                EndSegment = Layout.PopLast().GetComponent<LevelEndSegment>();

                InitializeNewStartSegment();
            }
        }

        private void GenerateSegments()
        {
            Debug.Log( "LevelLayoutManager::Generating Layout Segments" );

            
            var segments = LayoutTemplate.ToList();

            segments.InsertFirst( SelectStartSegment() );

            Layout = new List<GameObject>();
            
            if ( StartType == RunStartType.Revive )
            {
                // On revive, template pieces before the last active segment are skipped. For
                // example, with [Revive, A, B, C, End] and last segment B, the copies built are
                // Revive, B, C and End. The Revive and End pieces are always built, and building
                // starts at once for NewStart or Segment.
                bool pastUnlockSegment = false;
                
                // A null result falls back to NewStart, which builds the whole list.
                string activeSegment = RunManager.Instance.GetLastActiveSegment() != null ? RunManager.Instance.GetLastActiveSegment() : "NewStart";
                
                while ( !segments.IsEmpty() )
                {
	                GameObject target = segments.PopFirst();

	                // A name that matches no template leaves only Revive and End to be built.
	                if (!pastUnlockSegment && (target.transform.name == activeSegment || activeSegment == "NewStart" || activeSegment == "Segment") )
	                {
		                pastUnlockSegment = true;
	                }
	                
	                if (pastUnlockSegment || target.transform.name == "Revive" || target.transform.name == CommonSegments.End.name)
	                {
		                Segment new_segment = GenerateSegment( target )
			                .AddMarkers()
			                .UpdateScheme( ColorScheme );
					
		                Layout.Add( new_segment.gameObject );
	                }

                }
            }
            else
            {
	            while ( !segments.IsEmpty() )
	            {
		            GameObject target = segments.PopFirst();
					
		            Segment new_segment = GenerateSegment( target )
			            .AddMarkers()
			            .UpdateScheme( ColorScheme );
					
		            Layout.Add( new_segment.gameObject );

	            }
            }

            // The end piece appended by GenerateLayoutTemplate is last, so popping it keeps it out
            // of Layout and out of DestroyPreviousLayout.
            EndSegment = Layout.PopLast().GetComponent<LevelEndSegment>();
            InitializeNewStartSegment();
            
        }
        
        private void GenerateSegmentsRevive()
        {
            Debug.Log( "LevelLayoutManager::Generating Layout Segments" );

            
            var segments = LayoutTemplate.ToList();

            segments.InsertFirst( SelectStartSegment() );

            Layout = new List<GameObject>();
            
            while ( !segments.IsEmpty() )
            {
                GameObject target = segments.PopFirst();
				
                Segment new_segment = GenerateSegment( target )
                    .AddMarkers()
                    .UpdateScheme( ColorScheme );
				
                Layout.Add( new_segment.gameObject );

            }

            EndSegment = Layout.PopLast().GetComponent<LevelEndSegment>();
            InitializeNewStartSegment();
            
        }

        public Segment GenerateSegment ( GameObject segment_target )
        {
            // Puts the copy where its StartPos lands on _next_position, then moves _next_position
            // to its EndPos. For example, with _next_position at (0,0,0), StartPos at local
            // (0,0,-5) and EndPos at local (0,0,20), the copy goes to (0,0,5) and the next start
            // is (0,0,25). Subtracting a local offset from a world point lines up only for an
            // unrotated, unscaled copy with StartPos as a direct child.
            Segment segment_new = Utils.SpawnObject( segment_target , this.transform, true )
                .GetComponent<Segment>();

            segment_new.transform.position = _next_position - segment_new.StartPos.localPosition;

            _next_position = segment_new.EndPos.position;
			
            return segment_new;
        }

        private void InitializeNewStartSegment()
        {
            // If the first copy has no LevelNewStartSegment below it, nothing is initialized.
            LevelNewStartSegment start = Layout[0]
                .GetComponentInChildren<LevelNewStartSegment>();

            if ( start != null )
                start.InitializeForRun();
        }
		
		private void HandleCoinEnteredSegment( object sender , ValueArgs<Segment> args )
		{
            // The increment comes first, so reaching 0 means the index was set to -1 and the
            // joystick connects. Index 1 destroys the previous end segment half a second later.
            CurrentSegmentIndex++;
		
            if ( CurrentSegmentIndex == 0 )
                Joystick.Instance.Connect()
                    .InputListener_TouchScreen( Vector3.zero );
		
            if ( CurrentSegmentIndex == 1 && PreviousEndSegment != null )
                GameObject.Destroy( PreviousEndSegment.gameObject , 0.5f );
		}
		
		
		private void GenerateLayoutTemplate()
        {
            Debug.Log( "LevelLayoutManager::Generating Layout Template" );

            LayoutTemplate = CreateLayoutTemplate();

            // The shared end piece is always appended, so it is the last copy built and the one
            // popped as EndSegment.
            LayoutTemplate.InsertLast( CommonSegments.End );
        }

        private GameObject SelectStartSegment()
        {
            // A revive always gets the Revive piece; otherwise the start piece depends on whether
            // ConsecutiveRuns is nonzero.
            bool consecutiveRun = RunManager.Instance.ConsecutiveRuns == 0 ? false : true;
            if ( StartType == RunStartType.Revive )
                return CommonSegments.Revive;
            else
            return consecutiveRun ? CommonSegments.StartContinueRun : CommonSegments.StartNewRun;
        }

        private void DestroyPreviousLayout()
        {
            // PreviousEndSegment changes only when an old layout existed, and the popped
            // EndSegment is not in Layout, so it outlives this loop.
            if ( !Layout.IsNullOrEmpty() )
            {
                Debug.Log( "LevelLayoutManager::Destroying Previous Layout" );

                foreach ( GameObject segment in Layout )
                    Destroy( segment );

                PreviousEndSegment = EndSegment;
            }
        }

        private void CalculateLevelSize()
        {
            // Inactive children are searched too, and LevelSize is the finish line's world z minus
            // one, for example 240 gives 239.
            Vector3 finPos = EndSegment.GetComponentInChildren<FinishLine>( true ).transform.position;
            float dist = finPos.z;
            LevelSize = dist - 1;
        }

        private List<GameObject> CreateLayoutTemplate()
        {
            // The first source that applies wins: editor test segments, then an editor test list,
            // then a test package with indexes, which is not limited to the editor, and otherwise
            // the funnel manager's template.
            if ( !TestSegments.IsNullOrEmpty() && Application.isEditor )
                return TestSegments.ToList();

            if ( TestSegmentList != null && Application.isEditor )
                return TestUtilities.GenerateTestSegmentList
                    .Perform( TestSegmentList );
            
            if ( TestPackage.Target != null && !TestIndexes.IsNullOrEmpty() )
                return TestUtilities.GenerateTestLayout
                    .Perform( TestPackage , TestIndexes );

            return gameObject.GetComponent<LevelFunnelManager>()
                .GenerateLayoutTemplate();
        }

        /// <summary>
        /// The world point where the next copy's start marker goes.
        /// </summary>
        private Vector3 _next_position;
       
    }
}
