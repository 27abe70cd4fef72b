/*
 * Builds the parts of the dam model for the HYMCO framework on request, keyed by library ID and
 * model kind from DamModelDefine. CreateCalModel and CreateCalInfo create a DamModel or a
 * DamModelInfo only for HYDROLOGY_DAM_KIND, and return null for any other kind.
 * CreateModelProperty and CreateModelInitialInfo first check the library ID with the inherited
 * EqualFactory. For the dam kind they then assemble either the cell property (step time, parameter
 * file name, two input and two output transfer patterns) or the initial parameter set (starting
 * water level). GetCalModelInfoList adds a descriptive entry for the dam kind to the inherited
 * model list.
 */
using CommonMP.HYSSOP.Interface;
using CommonMP.HYSSOP.Interface.HSData;

using CommonMP.HYSSOP.CoreImpl;
using CommonMP.HYSSOP.CoreImpl.HSData;

using CommonMP.HYMCO.Interface;

using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.CoreImpl.Data;


namespace PridaVia
{
	//-----------------------------------------------------------------------
	/// <summary>
	/// 「3　ダム操作モデル」の説明。
	/// 
	/// 「河川ダムに関する概略操作ルールは、年間４期（１期：洪水期～制限水位低下開始日、２期：制限水位低
	/// 下開始日～制限水位低下終了日、３期：制限水位低下終了日～非洪水期～制限水位上昇開始日、４期：制限水位
	/// 上昇開始日～利水容量満水日（洪水期開始日））により分類し、それぞれの期別に規定された操作規則とする
	/// 」㋩
	/// 
	/// 「操作モデルへの入力情報は、ダム地点への流入量（河川流量）、ダムの平面形状（被覆図）に関わる情報、
	/// ダム貯水池容量、洪水調節容量、放流設備の情報（形状、流量、設計水深等）、水位頻度曲線、指定操作規
	/// 則等のダムに固有の静的なデータと、当日水位・当日貯水量等のダムモデルの計算途中結果からなる動的な
	/// データからなる。」㋩
	/// 
	/// 「出力情報は、当日のダムへの流入量（河川流入量）、導水路・放水路の有無に関わる情報、導水路・放水
	/// 路流量及び本体放流流量からなるダム放流量、当日水位、当日貯水量、当日洪水調節容量、操作のパターン
	/// からなる。」㋩
	/// </summary>
	public class DamModelFactory : McBasicModelFactoryBase
	{
		//-------------------------------------------------------------------
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public DamModelFactory()
			: base()
		{
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// ファクトリIDを作成して戻す関数で、ファクトリIDを戻す。
		/// </summary>
		/// <returns>ファクトリID</returns>
		public override HySID CreateFactoryID()
		{
			// Returns the shared static field rather than building a new ID, so every call yields
			// the same HySID object.
			return DamModelDefine.HYDROLOGY_MODEL_LIB;
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Damモデルの計算を行うオブジェクトを作成して戻す関数。
		/// </summary>
		/// <param name="csModelKind">作成対象モデルのモデル種別</param>
		/// <returns>Damモデルの計算を行うオブジェクト、不明モデルの時、nullを戻す。</returns>
		public override McCalModel CreateCalModel(HySObjectKind csModelKind)
		{
			// Starts as null so that any kind other than HYDROLOGY_DAM_KIND passes through the
			// empty else branch and null is returned.
			McCalModel cResult = null;	//	戻し値

			//-------------------------------------------------------------------
			if (csModelKind == DamModelDefine.HYDROLOGY_DAM_KIND)
			{	//	要求されたものが、DAMモデルの場合は、それを作成
				// A new DamModel is created on every matching call, and the factory keeps no
				// reference to it.
				cResult = new DamModel();
			}
			//-------------------------------------------------------------------
			else
			{	//	そうでないときは、何もしない。
			}

			//-------------------------------------------------------------------
			return cResult;
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// モデルの計算を行うオブジェクトに対して、
		/// 計算条件情報を設定するための情報オブジェクトを作成して戻す関数。
		/// </summary>
		/// <param name="csModelKind">作成対象モデルのモデル種別</param>
		/// <returns>モデルの計算条件情報を設定するための情報オブジェクト、不明モデルの時、nullを戻す。</returns>
		public override McCalInfo CreateCalInfo(HySObjectKind csModelKind)
		{
			McCalInfo cResult = null;	//	戻し値

			//-------------------------------------------------------------------
			if (csModelKind == DamModelDefine.HYDROLOGY_DAM_KIND)
			{	//	要求されたものが、Damモデルの場合は、初期化情報を作成
				// Returns a fresh DamModelInfo for the DamModel built in CreateCalModel. Both
				// methods accept the same single kind, so any kind that yields a model also yields
				// its info object.
				cResult = new DamModelInfo();
			}
			//-------------------------------------------------------------------
			else
			{	//	そうでないときは、何もしない。
			}

			//-------------------------------------------------------------------
			return cResult;
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// セルモデルプロパティを作成する。
		/// 
		/// セルdamオブジェクトをモデルツリーに貼り付けるためのプロパティオブジェクトを作成する。
		/// 当該オブジェクトに設定された流入出接続情報を元に、
		/// 他のセルオブジェクトの結合ができるように「検索リスト」に「属性」を登録する処理を行う。
		/// </summary>
		/// <param name="csLibraryID">作成対象モデルのライブラリID</param>
		/// <param name="csModelKind">作成対象モデルのモデル種別</param>
		/// <returns>モデルプロパティ、不明モデルの時、nullを戻す。</returns>
		public override McCellModelPropertyIF CreateModelProperty(HySID csLibraryID, HySObjectKind csModelKind)
		{
			// This is the object that is filled in and returned. It stays null when the library
			// matches but the kind does not.
			McCellModelPropertyInfo cModelProperty;			//	モデルプロパティ
			// Reused for each of the four transfer patterns built below. Each pattern is handed to
			// AddReceivePattern or AddSendPattern before the variable is reassigned.
			McTranInfoPattern cInputTranInfoPattern;		//	伝達情報のパターン
			// Describes the values carried per cell in the current pattern. Its slot count is
			// fixed when it is created, and SetDataKind fills the slots by zero-based index.
			HySDataCharacteristicInCell cCellDataCharact;

			//-------------------------------------------------------------------
			//	ライブラリＩＤの確認
			if (!EqualFactory(csLibraryID))
			{	//	共通に持つＩＤではない場合
				//	対象外なので、何もせず、戻す。
				return null;
			}
			else
			{	//	共通に持つＩＤの場合
				//	何もしない。
			}

			//-------------------------------------------------------------------
			//	モデルプロパティを戻す。
			cModelProperty = null;
			// The library ID has already matched. Only the dam kind gets a property here; any
			// other kind in this library returns null.
			if (csModelKind == DamModelDefine.HYDROLOGY_DAM_KIND)
			{	//	Damモデルの場合
				cModelProperty = new McCellModelPropertyInfo(csLibraryID, csModelKind);
				// The step time is fixed at 600.0 as part of the default property handed out for
				// every new dam cell.
				cModelProperty.SetStepTime(600.0);

				//-------------------------------------------------------------------
				//	計算情報　
				cModelProperty.AddInfoType("m_pmtfile", "ダム情報ファイル名", McDefine.ValKind.STRING);
				// The setting is declared as a string before its default is stored. The default
				// './ModelSample/DamSample.dat' is a relative path, so it depends on the directory
				// it is resolved from.
				cModelProperty.SetInfo("m_pmtfile", "./ModelSample/DamSample.dat");

				//-------------------------------------------------------------------
				//	伝達情報
				//		入力--------------------------------------------------------
				//		「一つの入力：流量」
				cInputTranInfoPattern = cModelProperty.CreateTranInforPattern(
					DamModelDefine.IN_PATTERN_TOP,
					McTranInfoDefine.SINGLE_CELL_SERIAL,
					"上流端流入"
					)
					as McTranInfoPattern;
				// One value per cell, so the only slot is index 0, which is set to flow in m3/sec.
				cCellDataCharact = cInputTranInfoPattern.CreateCellDataCharacteristic(1);
				cCellDataCharact.SetDataKind(0,
					"流量",
					HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/sec");
				// The filled characteristic is attached to the pattern before the pattern is
				// registered with the property.
				cInputTranInfoPattern.SetCellDataCharacteristic(cCellDataCharact);
				// Values arriving on this input are interpolated linearly.
				cInputTranInfoPattern.SetInterpolateType(HySDefine.InterpolateType.LINEAR);	//　線形補完

				// Registered as a receive pattern, so this is an input point that upstream cells
				// connect to.
				cModelProperty.AddReceivePattern(cInputTranInfoPattern);

				//		「一つの入力：雨量」
				cInputTranInfoPattern = cModelProperty.CreateTranInforPattern(
					DamModelDefine.IN_RAINDATA_POINT,
					McTranInfoDefine.SINGLE_CELL_SERIAL,
					"一様雨量"
					)
					as McTranInfoPattern;
				// The rain input also carries a single value per cell: rainfall intensity in
				// mm/hour at index 0.
				cCellDataCharact = cInputTranInfoPattern.CreateCellDataCharacteristic(1);
				cCellDataCharact.SetDataKind(0,
					"単位時間雨量強度",
					HySDataKindDefine.SCALOR_RAIN_FALL, "mm/hour");
				cInputTranInfoPattern.SetCellDataCharacteristic(cCellDataCharact);
				cInputTranInfoPattern.SetInterpolateType(HySDefine.InterpolateType.LINEAR);	//　線形補完
				// This is the second receive pattern, so the dam cell accepts both upstream flow
				// and uniform rainfall.
				cModelProperty.AddReceivePattern(cInputTranInfoPattern);

				//		出力--------------------------------------------------------
				//		「一つの出力：流量」
				cInputTranInfoPattern = cModelProperty.CreateTranInforPattern(
					DamModelDefine.OUT_PATTERN_BOTTOM,
					McTranInfoDefine.SINGLE_CELL_SERIAL,
					"下流端出力"
					)
					as McTranInfoPattern;
				// The outflow pattern has one slot for discharge in m3/sec. Unlike the two inputs,
				// it sets no interpolation type.
				cCellDataCharact = cInputTranInfoPattern.CreateCellDataCharacteristic(1);
				cCellDataCharact.SetDataKind(0,
					"流量",
					HySDataKindDefine.QUANTITY_OF_WATER_FLOW, "m3/sec");
				cInputTranInfoPattern.SetCellDataCharacteristic(cCellDataCharact);
				// Added as a send pattern, which makes it an output that other cells can connect
				// to.
				cModelProperty.AddSendPattern(cInputTranInfoPattern);

				//		「貯水量：3」
				cInputTranInfoPattern = cModelProperty.CreateTranInforPattern(
					DamModelDefine.OUT_PATTERN_COND,
					McTranInfoDefine.SINGLE_CELL_SERIAL,
					"ダム状態出力"
					)
					as McTranInfoPattern;
				// The dam condition output has three slots. The SetDataKind calls below use
				// indexes 0, 1 and 2 and must stay within this count.
				cCellDataCharact = cInputTranInfoPattern.CreateCellDataCharacteristic(3);
				cCellDataCharact.SetDataKind(0,
					"水位",
					HySDataKindDefine.WATER_LEVEL, "m");
				cCellDataCharact.SetDataKind(1,
					"貯水量",
					HySDataKindDefine.WATER_VOLUME, "m3");
				// Slot 2 holds the operation number as an ANY_VALUE kind with an empty unit
				// string.
				cCellDataCharact.SetDataKind(2,
					"ダム操作番号",
					HySDataKindDefine.ANY_VALUE, "");

				cInputTranInfoPattern.SetCellDataCharacteristic(cCellDataCharact);
				// This is the second send pattern, so the dam sends both its discharge and its
				// condition (level, volume, operation number).
				cModelProperty.AddSendPattern(cInputTranInfoPattern);
			}

			//-------------------------------------------------------------------
			else
			{	//	そうでないときは、何もしない。
			}

			//-------------------------------------------------------------------
			//	戻し値を戻す。
			return cModelProperty;
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// 環境変数として使用できる初期パラメータオブジェクトを作成して戻す関数。
		/// </summary>
		/// <param name="csLibraryID">作成対象モデルのライブラリID</param>
		/// <param name="csModelKind">作成対象モデルのモデル種別</param>
		/// <returns>環境変数として使用できる初期パラメータオブジェクト、不明モデルの時、nullを戻す。</returns>
		public override McPropertyInfoRoot CreateModelInitialInfo(HySID csLibraryID, HySObjectKind csModelKind)
		{
			// Stays null unless the library ID matches and the kind is the dam kind.
			McInitialInfo cInitialInfo;	//	初期パラメータクラス

			//-------------------------------------------------------------------
			//	ライブラリ名の確認
			if (!EqualFactory(csLibraryID))
			{	//	依頼されたライブラリ名と一致しない場合
				//	何もせずに、戻す。
				return null;
			}
			else
			{	//	依頼されたライブラリ名と一致する場合
				//	何もしない。
			}

			//-------------------------------------------------------------------
			//	初期化パラメータのオブジェクトを戻す。
			cInitialInfo = null;
			if (csModelKind == DamModelDefine.HYDROLOGY_DAM_KIND)
			{	//	Damモデルの場合の初期化情報

				cInitialInfo = new McInitialInfo(csLibraryID, csModelKind);

				// The initial water level is declared as a double scalar before it is set. It
				// defaults to 280.0, in metres according to its label.
				cInitialInfo.AddInfoType("m_wlev", "初期水位(m)", McDefine.ValKind.DOUBLE_SCALAR);
				cInitialInfo.SetInfo("m_wlev", 280.0);
			}

			//-------------------------------------------------------------------
			else
			{	//	そうでないときは、何もしない。
			}

			//-------------------------------------------------------------------
			return cInitialInfo;
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// モデル情報リストを作成して戻す関数。
		/// モデルライブラリに入っているモデルの情報リストを戻す。
		/// </summary>
		/// <returns>ライブラリに入っているモデル情報リスト</returns>
		public override HySDataLinkedList GetCalModelInfoList()
		{
			McModelInfo cModelInfo = null;

			//-------------------------------------------------------------------
			cModelInfo = new McModelInfo(
				GetFactoryID(),
				McModelLibraryDefine.DIVISION_CALCULATION_MODEL,	//	モデルの区分
				McModelLibraryDefine.MODEL_CLASSIFICATION_CAL_DAM,	//	モデルの分類
				DamModelDefine.HYDROLOGY_DAM_KIND,			//	モデル種類
				DamModelDefine.HYDROLOGY_DAM_NAME			//	モデル名称
				);
			// Descriptive strings stored with the model entry: version text, summary, creator
			// label and the icon name "Lane".
			cModelInfo.SetVersionInf("Ver1.0 ");
			cModelInfo.SetSummaryInf("ダムモデル");
			cModelInfo.SetCreatorInf("Example Hydrology Lab");
			cModelInfo.SetIconName("Lane");

			// Appends one entry per call to the inherited list and returns that list itself.
			m_csCalModelInforList.AddLast(cModelInfo);

			//-------------------------------------------------------------------
			return m_csCalModelInforList;
		}
	}
}
