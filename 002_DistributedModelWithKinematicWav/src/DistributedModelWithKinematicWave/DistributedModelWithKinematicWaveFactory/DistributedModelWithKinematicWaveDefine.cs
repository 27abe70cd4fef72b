/*
 * Holds the shared identifiers that connect the factory to its model. The library ID is what
 * CreateFactoryID returns. The object kind is the value every creation method in the factory
 * compares against. The pattern IDs name the receive and send patterns declared in
 * CreateModelProperty. Because these fields are static readonly, every use refers to the same
 * instance.
 */
#region Using directive


using CommonMP.HYSSOP.CoreImpl.HSData;

#endregion

namespace PridaVia
{
	/// <summary>
	/// <para>
	///  The class <see cref="PridaVia.DistributedModelWithKinematicWaveDefine"></see> has
	///  member data and device of datas to define the behavior of functions.
	/// </para>
	/// </summary>
	public class DistributedModelWithKinematicWaveDefine
	{

		#region members

		public static readonly HySID
			HYDROLOGY_MODEL_LIB = new HySID( "PridaVia.DistributedModelWithKinematicWave.Factory" );

		public static HySID PROPERTY_SCREEN_FACTORY_LIB_ID  = new HySID( "PridaVia.DistributedModelWithKinematicWave.PropertyScreenFactory" );

		/// <summary>
		/// The kind and the name hold the same text. The kind is what the factory's methods test
		/// with ==, and the name is only passed into the model descriptor.
		/// </summary>
		public static readonly HySObjectKind
			HYDROLOGY_KINEMATIC_EDGE_KIND = new HySObjectKind( "PridaVia.DistributedModelWithKinematicWave" );

		public static readonly HySString
			HYDROLOGY_KINEMATIC_EDGE_NAME = new HySString( "PridaVia.DistributedModelWithKinematicWave" );


		/// <summary>
		/// There are gridded (2D) and single-point variants for both rainfall and
		/// evapotranspiration, and each becomes a separate receive pattern.
		/// </summary>
		public static readonly HySID
			IN_RAINDATA_2D = new HySID( "RainData2D" ),
			IN_EVPDATA_2D = new HySID( "EvpData2D" ),
			IN_RAINDATA_POINT = new HySID( "RainDataPoint" ),
			IN_EVPDATA_POINT = new HySID( "EvpDataPoint" );



		public static readonly HySID
			OUT_PATTERN_COND = new HySID( "DamCondition" );

		public static readonly HySID
			IN_PATTERN_TOP = new HySID( "TopIn" );

		public static readonly HySID
			IN_PATTERN_LATERAL = new HySID( "Lateral" );

		/// <summary>
		/// This is the only ID used for a send pattern, which carries four values per record.
		/// </summary>
		public static readonly HySID
			OUT_PATTERN_BOTTOM = new HySID( "BottomOut" );



		#endregion
	}
}
