/*
 * Routes discharge along one river reach with a kinematic-wave finite-difference scheme, as a
 * forecast model element. SetProperty must run first, because it binds mInf to the framework's
 * calculation info. It also reads the reach geometry and roughness, splits the reach into mDiv
 * segments and derives the per-node coefficients of Q = alpha·A^m. Initialize then fills the
 * current discharges and areas from a steady state. Calculate advances them one step from the
 * upstream and lateral inflows, and DataFusion sends out the downstream-end discharge. The
 * connection checks validate the linked ports and also write link counts into mInf.
 */
using System;
using System.Linq;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.CoreImpl.Tool;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.Interface;
using CommonMP.HYSSOP.Interface.HSData;

namespace PridaVia
{
	public class SimpleRoutingModelWithKinematicWave : McForecastModelBase
	{
		// 状態量・出力量構造体
		private SimpleRoutingModelWithKinematicWaveInfo mInf = null;

		//< コンストラクタ
		public SimpleRoutingModelWithKinematicWave()
		  : base()
		{ }


		/// <summary>
		/// Accepts only TopIn and Lateral links and recounts each kind into mInf, so mInf must
		/// already be bound. No links at all, or any link with another pattern, adds an error and
		/// returns false. A negative count skips both branches and returns true.
		/// </summary>
		protected override bool ReceiveConnectionCheck(
		  ref McStructErrorInfo csErrorInf,
		  long                  lInputDataNum,
		  McReceiveCellDataIF[] csInputCellData)
		{
			bool		bRet = true;
			long 		i;

			//< 受信データ数チェック
			if (lInputDataNum == 0)
			{
				csErrorInf.AddCheckErrorData(
				  GetID(),
				  SimpleRoutingModelWithKinematicWaveDefine.SIMPLE_RIVER_KINEMATIC_WAVE_KIND,
				  "No receive data.");
				bRet = false;
			}
			else if(0 < lInputDataNum)
			{
				//< 受信データパターンチェック
				//< 初期化
				mInf.mNumUpInflow = 0;
				mInf.mNumLateral = 0;

				// Both counters were just zeroed, so a repeated check gives fresh counts rather
				// than adding to earlier ones.
				for (i = 0; i < lInputDataNum; i++)
				{
					if (SimpleRoutingModelWithKinematicWaveDefine.IN_PATTERN_TOP.Equals(csInputCellData[i].GetReceivePatternID()))
					{
						mInf.mNumUpInflow++;
					}
					else if (SimpleRoutingModelWithKinematicWaveDefine.IN_PATTERN_LATERAL.Equals(csInputCellData[i].GetReceivePatternID()))
					{
						mInf.mNumLateral++;
					}
					else
					{
						csErrorInf.AddCheckErrorData(
						  GetID(),
						  SimpleRoutingModelWithKinematicWaveDefine.SIMPLE_RIVER_KINEMATIC_WAVE_KIND,
						  "Unexpected receive data type. (Received from " + csInputCellData[i].GetUpperElementID().ToString() + ")");
						bRet = false;
					}
				}
			}
			
		  return bRet;
		}


		/// <summary>
		/// Having no outgoing link is only a warning, and the method still returns true. Every link
		/// that is present must use the BottomOut pattern; any other pattern adds an error and
		/// makes the result false.
		/// </summary>
		protected override bool SendConnectionCheck(
		  ref McStructErrorInfo csErrorInf,
		  long                  lOutputDataNum,
		  McSendCellDataIF[]    csOutputCellData)
		{
			bool			bRet = true;
			long 			i;

			//< 送信データ数チェック
			if (lOutputDataNum == 0)
			{
				csErrorInf.AddCheckWarningData(
				  GetID(),
				  SimpleRoutingModelWithKinematicWaveDefine.SIMPLE_RIVER_KINEMATIC_WAVE_KIND,
				  "No send port.");
			}
			else if(0 < lOutputDataNum)
			{
				//< 送信データパターンチェック
				for (i = 0; i < lOutputDataNum; i++)
				{
					if (SimpleRoutingModelWithKinematicWaveDefine.OUT_PATTERN_BOTTOM.Equals(csOutputCellData[i].GetSendPatternID()))
					{ }
					else
					{
						csErrorInf.AddCheckErrorData(
						  GetID(),
						  SimpleRoutingModelWithKinematicWaveDefine.SIMPLE_RIVER_KINEMATIC_WAVE_KIND,
						  "Unexpected send data type. (Send To " + csOutputCellData[i].GetLowerElementID().ToString() + ")");
						bRet = false;
					}
				}
			}
			
			return bRet;
		}


		//< 初期化処理
		protected override bool Initialize(
		  ref McPropertyInfoRoot csInitialData,
		  long                   lInputDataNum,
		  ref McReceiveCellDataIF[] csInputCellData)
		{
			McLog.DebugOut(m_csSimTime, GetID(), GetType().ToString(), "Initialize", "<<Init>>");

			McInitialInfo csInitialInfRow = csInitialData as McInitialInfo;
			// Only McInitialInfo input triggers the steady-state start. Any other initial data
			// leaves mQc and mAc unchanged, and the method still returns true.
			if (null != csInitialInfRow)
			{
				long lDiv = mInf.mDiv;
				HySCellData csInterpCell = null;

				//---- 1. Initialized by steady state calculation ----//
				mInf.mQlc	= 0.0;
				mInf.mQc[0] = 0.0;
				// Sums each link's value at its first interpolated cell. TopIn links add to the
				// upstream discharge mQc[0] and Lateral links add to the total lateral inflow
				// mQlc; other patterns are ignored.
				for (long l = 0; l < lInputDataNum; l++)
				{
					if (SimpleRoutingModelWithKinematicWaveDefine.IN_PATTERN_TOP.Equals(csInputCellData[l].GetReceivePatternID()))
					{
						csInterpCell    = csInputCellData[l].GetInterpolatedCell(0);
						mInf.mQc[0]    += csInputCellData[l].Data(csInterpCell, 0);
					}
					else if (SimpleRoutingModelWithKinematicWaveDefine.IN_PATTERN_LATERAL.Equals(csInputCellData[l].GetReceivePatternID()))
					{
						csInterpCell  = csInputCellData[l].GetInterpolatedCell(0);
						mInf.mQlc    += csInputCellData[l].Data(csInterpCell, 0);
					}
					else
					{ }
				}

				// In steady state the downstream end carries the upstream flow plus all lateral
				// inflow. Only after that is mQlc divided by the reach length, giving inflow per
				// metre, the form Calculate expects for the previous step's value.
				mInf.mQc[lDiv]  = mInf.mQc[0] + mInf.mQlc;
				mInf.mQlc	   /= mInf.mL;

				// Intermediate
				for (int i = 0; i <= lDiv; i++)
				{
					// Discharge rises linearly between the two ends, and the end points reproduce
					// themselves. For example, mQc[0]=10, a total lateral inflow of 4 and lDiv=20
					// give node 5 = 10 + 4·5/20 = 11.
					mInf.mQc[i] = mInf.mQc[0] + (mInf.mQc[lDiv] - mInf.mQc[0]) * i / lDiv;
				}

				// Downstream
				for (int i = 0; i <= lDiv; i++)
				{
					// Each area inverts Q = alpha·A^m as A = (Q/alpha)^(1/m), so mAlpha and mM
					// must already be set by SetProperty.
					mInf.mAc[i] = Math.Pow(mInf.mQc[i] / mInf.mAlpha[i], 1.0 / mInf.mM[i]);
				}
			}

			return true;
		} //  protected override bool Initialize(

		//< オンライン流出解析用初期化処理
		protected override bool OnlineInitialize(
		  ref McPropertyInfoRoot csInitialData,
		  long                   lInputDataNum,
		  ref McReceiveCellDataIF[] csInputCellData)
		{
			// The online start leaves the state untouched and always reports success.
			return true;
		}

		//< 演算処理
		protected override long Calculate(
		  long                  lInputDataNum,
		  ref McReceiveCellDataIF[] csInputCellData)
		{
			McLog.DebugOut(m_csSimTime, GetID(), GetType().ToString(), "Calculate", "<<Start>>");
			HySCellData csTmpCell = null;

			//---- Input from upper/lateral elements ----//
			mInf.mQln	= 0.0;
			mInf.mQn[0] = 0.0;
			// Inputs are read at the end of the step (current time plus step). TopIn links add to
			// the upstream boundary mQn[0], and every other link, Lateral or not, adds to the
			// lateral total.
			for (long l = 0; l < lInputDataNum; l++)
			{
				csInputCellData[l].SetCurrentTime(m_csSimTime + m_csDltTime);
				csTmpCell = csInputCellData[l].GetInterpolatedCell(0);

				if (SimpleRoutingModelWithKinematicWaveDefine.IN_PATTERN_TOP.Equals(csInputCellData[l].GetReceivePatternID()))
				{
					mInf.mQn[0] += csInputCellData[l].Data(csTmpCell, 0);
				}
				else
				{
					mInf.mQln += csInputCellData[l].Data(csTmpCell, 0);
				}
			}
			//----//

			double dDeltaT  = mInf.mDt;
			mInf.mQln      /= mInf.mL;
			// Lateral inflow becomes a per-metre value. dQlfm averages last step's and this step's
			// values so the source term is centred in time.
			double dQlfm    = 0.5 * (mInf.mQlc + mInf.mQln);  // Note mQlc has 1 dt-old but mQln is new.

			// Upstream
			mInf.mAn[0] = Math.Pow(mInf.mQn[0] / mInf.mAlpha[0], 1.0 / mInf.mM[0]);

			// Downstream
			for (int i = 1; i <= mInf.mDiv; i++)
			{
				// Nodes are solved from upstream to downstream because each one uses the new
				// discharge mQn[i-1] just found. The celerity dW averages dQ/dA at the previous
				// node's old area with the same derivative written in terms of discharge at this
				// node. That second term uses dAmid, which never falls below the node's old
				// discharge.
				double dWpos = mInf.mAlpha[i-1] * mInf.mM[i-1] * Math.Pow(mInf.mAc[i-1], mInf.mM[i-1]-1.0);
				double dAmid = Math.Max(mInf.mQc[i], 0.5*(mInf.mQc[i-1]+mInf.mQn[i-1]) + dQlfm * mInf.mDx);
				double dWmid = Math.Pow(mInf.mAlpha[i], 1.0/mInf.mM[i]) * mInf.mM[i] * Math.Pow(dAmid, (mInf.mM[i]-1.0)/mInf.mM[i]);
				double dW    = 0.5 * (dWpos + dWmid);

				// Solves for Qn[i] from (Qn[i]-Qc[i])/dt + dW·(theta·(Qn[i]-Qn[i-1]) +
				// (1-theta)·(Qc[i]-Qc[i-1]))/dx = dW·dQlfm. Theta weights the new time level
				// against the old one.
				mInf.mQn[i] = (mInf.mQc[i] 
					+ mInf.mTheta * dW * (dDeltaT/mInf.mDx*mInf.mQn[i-1] + dDeltaT*dQlfm)
					- (1.0-mInf.mTheta) * dW * dDeltaT * ((mInf.mQc[i] - mInf.mQc[i-1])/mInf.mDx - dQlfm))
					/(1.0+mInf.mTheta*dW*dDeltaT/mInf.mDx);

				// A negative result is clamped to zero before the area is computed, because a
				// power of 1/m has no real value for a negative base.
				if (mInf.mQn[i] < 0.0) mInf.mQn[i] = 0.0;		// For safety in drying phase !

				mInf.mAn[i] = Math.Pow(mInf.mQn[i]/mInf.mAlpha[i], 1.0/mInf.mM[i]);
			}

			//---- Update ----//
			for (int i = 0; i <= mInf.mDiv; i++)
			{
				// The new state becomes the current one, so the next step and DataFusion read
				// these values. mQlc keeps this step's lateral inflow for the next time average.
				mInf.mQc[i] = mInf.mQn[i];
				mInf.mAc[i] = mInf.mAn[i];
			}
			mInf.mQlc = mInf.mQln;
			//----//

			return (0);
		}

		//< データ作成処理
		protected override long DataFusion(
		  long                  lOutputDataNum,
		  ref McSendCellDataIF[]    csOutputCellData)
		{
			McLog.DebugOut(m_csSimTime, GetID(), GetType().ToString(), "DataFusion", "<<Start>>");
			HySCellData[]  csTmpCell = null;

			// Every outgoing link receives the same value: the discharge at the downstream node
			// mDiv as left by the latest Calculate or Initialize.
			for (long i = 0; i < lOutputDataNum; i++)
			{
				// 送信データ領域の取得
				csTmpCell = csOutputCellData[i].PrepareSendCellD1();

				// 送信データ作成
				csTmpCell[0].m_dData[0] = mInf.mQc[mInf.mDiv];
			}

			return (0);
		}


		//------------------------//
		//       各諸量項目        //
		//------------------------//
		//< プロパティ設定
		public override bool SetProperty(
		  McCellModelPropertyIF csCellMdlPropertyInfo)
		{
			double dSlope = 2000.0;	// //slope(-)(定勾配)

			McLog.DebugOut(m_csSimTime, GetID(), GetType().ToString(), "SetProperty", "<<Init>>");

			// Binds mInf to the calculation info supplied by the framework, which the other
			// methods rely on. The cast throws if that object is of another type.
			mInf = (SimpleRoutingModelWithKinematicWaveInfo)m_csCalInfo;

			McCellModelPropertyInfo csCellMdlInfRow = csCellMdlPropertyInfo as McCellModelPropertyInfo;
			if (null != csCellMdlInfRow)
			{
				// Create Step Time
				m_csDltTime = new HySTime(csCellMdlInfRow.GetStepTime());

				//<<< 入力項目
				//---- 入力河川数 ---------------当面はここに記述している------------------------
				csCellMdlInfRow.GetInfo("mNumLateral",       ref mInf.mNumLateral);
				csCellMdlInfRow.GetInfo("mNumUpInflow",      ref mInf.mNumUpInflow);
				//---- 河川長	----
				csCellMdlInfRow.GetInfo("mL",       ref mInf.mL);
				//---- 河幅 ----
				csCellMdlInfRow.GetInfo("mB",       ref mInf.mB);
				//---- 勾配 ----
				csCellMdlInfRow.GetInfo("mG",       ref mInf.mG);
				//---- マニンング粗度係数 ----
				csCellMdlInfRow.GetInfo("mMan",     ref mInf.mMan);

				long    lDivMax = 0;
				// The division count goes through lDivMax into Initialize_mDiv. The loops below
				// then index mAlpha and mM from 0 to mInf.mDiv inclusive. mDt is the step length
				// in seconds.
				csCellMdlInfRow.GetInfo("mDiv",     ref lDivMax );    //---- 区間分割 ----
				mInf.mDt = m_csDltTime.TotalSec();

				//---- 差分重み係数 ----
				csCellMdlInfRow.GetInfo("mTheta",   ref mInf.mTheta);
				//---- Slope ----
				csCellMdlInfRow.GetInfo("m_dSlope", ref dSlope);

				// Initialize Array
				mInf.Initialize_mDiv(lDivMax);
				// R = mK * pow(A, mZ) (m系)
				csCellMdlInfRow.GetInfo("mK", ref mInf.mK);
				csCellMdlInfRow.GetInfo("mZ", ref mInf.mZ);

				//< パラメータ関連の値の計算を行う
				mInf.mDx = mInf.mL / mInf.mDiv;
				// The slope is entered as a tangent and turned into a sine through the angle; for
				// small slopes the two barely differ. Segment length is mL/mDiv, which is 800/20 =
				// 40 m with the factory defaults.
				mInf.mG = Math.Atan(mInf.mG);
				mInf.mG = Math.Sin(mInf.mG);

				for (int i = 0; i <= mInf.mDiv; i++)
				{
					// From Manning's formula with R = mK·A^mZ, Q =
					// (1/mMan)·mK^(2/3)·sqrt(mG)·A^(1+2mZ/3). The defaults mMan 0.03, mK
					// 0.0171937, mZ 1 and slope 0.00418 give m ≈ 1.667 and alpha ≈ 0.144.
					mInf.mAlpha[i] = 1 / mInf.mMan * Math.Pow(mInf.mK, 0.666667 * 1) * Math.Sqrt(mInf.mG);
					mInf.mM[i] = 1 + 0.666667 * mInf.mZ;
				}
				//>>>
			}

			return true;
		}

		//< プロパティ設定(オンライン時)
		public override bool SetOnlineProperty(
		  McCellModelPropertyIF csCellMdlPropertyInfo)
		{
			// Online property updates are accepted without changing any state, and the method
			// returns true whatever the input type.
			McCellModelPropertyInfo csCellMdlInfRow = csCellMdlPropertyInfo as McCellModelPropertyInfo;
			if (null != csCellMdlInfRow)
			{
			}

			return true;
		}
	}
}
