/*
 * Answers the framework's factory requests for the kinematic-wave distributed runoff model. Every
 * creation method serves only HYDROLOGY_KINEMATIC_EDGE_KIND and returns null for any other kind.
 * CreateModelProperty and CreateModelInitialInfo also return null up front when EqualFactory
 * rejects the library ID. CreateModelProperty assembles the default settings: a step time, input
 * file paths, the 2D rainfall grid geometry, four receive patterns and one four-value send
 * pattern. GetCalModelInfoList adds this model's descriptor to the inherited list and returns that
 * list.
 */
#region Using directvies


using CommonMP.HYSSOP.CoreImpl;
using CommonMP.HYSSOP.CoreImpl.HSData;

using CommonMP.HYMCO.Interface;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;

using CommonMP.HYMCO.CoreImpl.Data;

#endregion

namespace PridaVia
{
	public class DistributedModelWithKinematicWaveFactory : McBasicModelFactoryBase
		{
		#region inheritted public member functions

		/// <summary>
		/// <para>
		/// This function creates a factory identifier.
		/// </para>
		/// </summary>
		/// <returns>
		/// A factory identifier
		/// </returns>
		public override HySID CreateFactoryID()
			{
			// Returns the shared static ID, so every call yields the same instance.
			return( DistributedModelWithKinematicWaveDefine.HYDROLOGY_MODEL_LIB );
			}

		/// <summary>
		/// <para>
		/// This function create a calculation model with defined behavior.
		/// </para>
		/// </summary>
		/// <param name="csModelKind">
		/// the model kind flag
		/// </param>
		/// <returns>
		/// A calculation model
		/// </returns>
		public override McCalModel CreateCalModel( HySObjectKind csModelKind )
			{
			McCalModel
				csCalModel = null;

			// Any other kind falls through the empty else branch and null is returned, so callers
			// must check the result.
			if( csModelKind == DistributedModelWithKinematicWaveDefine.HYDROLOGY_KINEMATIC_EDGE_KIND )
				{
				// A new model instance is created on each call; nothing is cached or shared
				// between calls.
				csCalModel = new DistributedModelWithKinematicWave();
				}
			else
				{
				}

			return( csCalModel );
			}

		/// <summary>
		/// <para>
		/// This function create a model interface with defined behaviors.
		/// </para>
		/// </summary>
		/// <param name="csModelKind">
		/// the model kind flag
		/// </param>
		/// <returns>
		/// A model interface
		/// </returns>
		public override McCalInfo CreateCalInfo( HySObjectKind csModelKind )
			{
			McCalInfo
				csCalInfo = null;

			// Uses the same kind test as CreateCalModel, so a kind that yields a model also yields
			// its matching info object.
			if( csModelKind == DistributedModelWithKinematicWaveDefine.HYDROLOGY_KINEMATIC_EDGE_KIND )
				{
				csCalInfo = new DistributedModelWithKinematicWaveInfo();
				}
			else
				{
				}

			return( csCalInfo );
			}

		/// <summary>
		/// <para>
		/// This function create a model property.
		/// </para>
		/// </summary>
		/// <param name="csLibraryID">
		/// a factory identifier
		/// </param>
		/// <param name="csModelKind">
		/// the model kind flag
		/// </param>
		/// <returns>
		/// A created property
		/// </returns>
		public override McCellModelPropertyIF CreateModelProperty( HySID csLibraryID, HySObjectKind csModelKind )
			{
			// A library ID that belongs to another factory is rejected here, before the kind is
			// examined.
			if( !( this.EqualFactory( csLibraryID ) ) ){
				return( null );
				}

			McCellModelPropertyInfo
					csProperty = null;
			McTranInfoPattern
					csInfo = null;
			HySDataCharacteristicInCell	csDataChara;

			csProperty = null;
			if( csModelKind == DistributedModelWithKinematicWaveDefine.HYDROLOGY_KINEMATIC_EDGE_KIND )
				{
				csProperty = new McCellModelPropertyInfo( csLibraryID, csModelKind );

				// The default step time is 600. Each entry below is declared with AddInfoType
				// (key, label, value kind) and then given its default by SetInfo under the
				// identical key string.
				csProperty.SetStepTime( 600 );

				// The two string entries hold relative paths to the edge connection file and the
				// parameter file, with sample files as defaults.
				csProperty.AddInfoType( "m_s1file", "Edge connection ファイル", McDefine.ValKind.Val_STRING );
				csProperty.SetInfo( "m_s1file", "./ModelSample/EdgeSample.dat" );

				csProperty.AddInfoType( "m_s2file", "パラメータファイル", McDefine.ValKind.Val_STRING );
				csProperty.SetInfo( "m_s2file", "./ModelSample/EdgePmtSample.dat" );

				// These four doubles describe the 2D rainfall grid in metres. By default the
				// origin is at (-2970.91, -3007.172) and cells are 2500 by 2500.
				csProperty.AddInfoType( "m_xorig", "2次元降雨データの原点X座標 (m)", McDefine.ValKind.Val_DOUBLE);
				csProperty.SetInfo( "m_xorig", -2970.91);

				csProperty.AddInfoType( "m_yorig", "2次元降雨データの原点Y座標 (m)", McDefine.ValKind.Val_DOUBLE);
				csProperty.SetInfo( "m_yorig", -3007.172);

				csProperty.AddInfoType( "m_dx", "2次元降雨データの空間X軸間隔 (m)", McDefine.ValKind.Val_DOUBLE);
				csProperty.SetInfo( "m_dx", 2500.0);

				csProperty.AddInfoType( "m_dy", "2次元降雨データの空間Y軸間隔 (m)", McDefine.ValKind.Val_DOUBLE);
				csProperty.SetInfo( "m_dy",  2500.0);

				//////////////////////////////////////
				//
				//	受信パターンの生成
				//
				//////////////////////////////////////

				// 二次元雨量
				csInfo = csProperty.CreateTranInforPattern( DistributedModelWithKinematicWaveDefine.IN_RAINDATA_2D, McTranInfoDefine.D2_CELL_SERIAL, "二次元雨量" ) as McTranInfoPattern;

				// Each cell carries one value, index 0, which is rainfall intensity in mm/hour.
				// The pattern is set to nearest-value lookup.
				csDataChara = csInfo.CreateCellDataCharacteristic( 1 );
				csDataChara.SetDataKind( 0, "単位時間雨量強度", HySDataKindDefine.SCALOR_RAIN_FALL, "mm/hour" );
				csInfo.SetCellDataCharacteristic( csDataChara );
				csInfo.SetInterpolateType( HySDefine.InterpolateType.SearchNearestValue );

				csProperty.AddReceivePattern( csInfo );

				// 単一雨量
				csInfo = csProperty.CreateTranInforPattern( DistributedModelWithKinematicWaveDefine.IN_RAINDATA_POINT, McTranInfoDefine.SINGLE_CELL_SERIAL, "一様雨量" ) as McTranInfoPattern;

				// This pattern is identical to the 2D one except that it uses SINGLE_CELL_SERIAL,
				// so the input is one uniform series instead of a grid.
				csDataChara = csInfo.CreateCellDataCharacteristic( 1 );
				csDataChara.SetDataKind( 0, "単位時間雨量強度", HySDataKindDefine.SCALOR_RAIN_FALL, "mm/hour" );
				csInfo.SetCellDataCharacteristic( csDataChara );
				csInfo.SetInterpolateType( HySDefine.InterpolateType.SearchNearestValue );

				csProperty.AddReceivePattern( csInfo );

				// 二次元蒸発散量
				csInfo = csProperty.CreateTranInforPattern( DistributedModelWithKinematicWaveDefine.IN_EVPDATA_2D, McTranInfoDefine.D2_CELL_SERIAL, "二次元蒸発散量" ) as McTranInfoPattern;

				csDataChara = csInfo.CreateCellDataCharacteristic( 1 );
				// The evapotranspiration patterns reuse the SCALOR_RAIN_FALL data kind and the
				// mm/hour unit. They differ from the rain patterns only in ID and label.
				csDataChara.SetDataKind( 0, "単位時間蒸発散強度", HySDataKindDefine.SCALOR_RAIN_FALL, "mm/hour" );
				csInfo.SetCellDataCharacteristic( csDataChara );
				csInfo.SetInterpolateType( HySDefine.InterpolateType.SearchNearestValue );

				csProperty.AddReceivePattern( csInfo );

				// 単一蒸発散量
				csInfo = csProperty.CreateTranInforPattern( DistributedModelWithKinematicWaveDefine.IN_EVPDATA_POINT, McTranInfoDefine.SINGLE_CELL_SERIAL, "一様蒸発散量" ) as McTranInfoPattern;

				csDataChara = csInfo.CreateCellDataCharacteristic( 1 );
				csDataChara.SetDataKind( 0, "単位時間蒸発散強度", HySDataKindDefine.SCALOR_RAIN_FALL, "mm/hour" );
				csInfo.SetCellDataCharacteristic( csDataChara );
				csInfo.SetInterpolateType( HySDefine.InterpolateType.SearchNearestValue );

				csProperty.AddReceivePattern( csInfo );

			//////////////////
			// 	送信パターン
			//////////////////

				// 下流端出力
				csInfo = csProperty.CreateTranInforPattern( DistributedModelWithKinematicWaveDefine.OUT_PATTERN_BOTTOM, McTranInfoDefine.SINGLE_CELL_SERIAL, "下流端出力" ) as McTranInfoPattern;

				// There are four values per record. Index 0 is flow (m3/sec), 1 is saturated area
				// (m2), 2 is storage (m3) and 3 is evapotranspiration (m3). Receivers depend on
				// this index order.
				csDataChara = csInfo.CreateCellDataCharacteristic( 4 );
				csDataChara.SetDataKind( 0, "流量",HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/sec" );
				csDataChara.SetDataKind( 1, "飽和面積", HySDataKindDefine.ANY_VALUE, "m2" );
				csDataChara.SetDataKind( 2, "貯水量", HySDataKindDefine.WATER_VOLUME, "m3" );
				csDataChara.SetDataKind( 3, "蒸発散量", HySDataKindDefine.ANY_VALUE, "m3" );
				csInfo.SetCellDataCharacteristic( csDataChara );

				// This is the only send pattern. Unlike the receive patterns, it sets no
				// interpolation type.
				csProperty.AddSendPattern( csInfo );
				}
			else
				{

				}

			return( csProperty );
			}

		/// <summary>
		/// <para>
		/// This function create a model initial information.
		/// </para>
		/// </summary>
		/// <param name="csLibraryID">
		/// a factory identifier
		/// </param>
		/// <param name="csModelKind">
		/// the model kind flag
		/// </param>
		/// <returns>
		/// A created initial data
		/// </returns>
		public override McPropertyInfoRoot CreateModelInitialInfo( HySID csLibraryID, HySObjectKind csModelKind )
			{
			// Uses the same library-ID guard as CreateModelProperty.
			if( !( this.EqualFactory( csLibraryID ) ) ){
				return( null );
				}

			McInitialInfo
				csInitialInfo = null;

			csInitialInfo = null;
			if( csModelKind == DistributedModelWithKinematicWaveDefine.HYDROLOGY_KINEMATIC_EDGE_KIND )
				{
				// The initial information has a single entry: the name of the initial-state file,
				// which defaults to a sample path.
				csInitialInfo = new McInitialInfo( csLibraryID, csModelKind );

				csInitialInfo.AddInfoType( "m_edgeDisFileName", "初期状態設定ファイル名", McDefine.ValKind.Val_STRING );
				csInitialInfo.SetInfo( "m_edgeDisFileName", "./ModelSample/EdgeIstSample.dat" );
				}
			else
				{

				}

			return( csInitialInfo );
			}

		/// <summary>
		/// <para>
		/// This function create data of model factory informations.
		/// </para>
		/// </summary>
		/// <returns>
		/// Created factory informations
		/// </returns>
		public override HySDataLinkedList GetCalModelInfoList()
			{
			McModelInfo		csInfo = null;

			// The descriptor combines the factory ID, the calculation-model division, the
			// hydrology classification, and the shared kind and name.
			csInfo = new McModelInfo( this.GetFactoryID()
				, McModelLibraryDefine.DIVISION_CALCULATION_MODEL
				, McModelLibraryDefine.MODEL_CLASSIFICATION_CAL_HYDROLOGY
				, DistributedModelWithKinematicWaveDefine.HYDROLOGY_KINEMATIC_EDGE_KIND
				, DistributedModelWithKinematicWaveDefine.HYDROLOGY_KINEMATIC_EDGE_NAME );

			csInfo.SetVersionInf( "Ver1.0 " );
			csInfo.SetSummaryInf( "キネマティックウェーブモデルを適用した分布型斜面流出モデル" );
			csInfo.SetCreatorInf( "架空機関 流出解析グループ" );
			csInfo.SetIconName( "Basin" );
			// Each call appends one more descriptor to the inherited list. Calling this method
			// twice therefore leaves two identical entries in the list.
			m_csCalModelInforList.AddLast( csInfo );

			return( m_csCalModelInforList );
			}

		#endregion
		}
}
