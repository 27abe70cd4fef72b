/*
 * Runs one linear storage reservoir fed by upstream flow and point rainfall, and sends outflow and
 * storage downstream. The connection checks accept only TopIn and RainDataPoint inputs and
 * BottomOut outputs. SetProperty must run before Initialize and Calculate, because it binds mInf
 * to the calculation buffer and loads the step time, outflow coefficient and area. Initialize then
 * loads the starting storage. Each Calculate reads inflow and rain at the start and end of the
 * step and updates storage and outflow in mInf. DataFusion then copies those two values to every
 * output port.
 */
using System;
using System.Linq;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.CoreImpl.Tool;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYMCO.CoreImpl.Data;

namespace PridaVia
{
    public class LinearReservoirModelWithRainInput : McForecastModelBase
    {
        /// <summary>
        /// Typed view of the calculation buffer, assigned in SetProperty. It stays null until then,
        /// so every other method that reads it depends on that call having run.
        /// </summary>
        private LinearReservoirModelWithRainInputInfo mInf = null;

        protected override bool ReceiveConnectionCheck(ref McStructErrorInfo csErrorInf,
            Int64 lInputDataNum, McReceiveCellDataIF[] csInputCellData)
        {
            bool bResult = true;

            // No inputs at all is an error. A negative count matches neither branch and passes the
            // check.
            if (lInputDataNum == 0)
            {
                csErrorInf.AddCheckErrorData(GetID(), LinearReservoirModelWithRainInputDefine.HYDROLOGY_LINEAR_RESERVOIR_KIND,
                    "No receive data.");

                bResult = false;
            }
            else if (lInputDataNum > 0)
            {
                for (Int64 i = 0; i < lInputDataNum; i++)
                {
                    // Each port must be an upstream inflow or a point rainfall pattern. Any other
                    // pattern adds one error naming the upper element, and the loop continues so
                    // every bad port is reported.
                    if ((csInputCellData[i].GetReceivePatternID().Equals(LinearReservoirModelWithRainInputDefine.IN_PATTERN_TOP))
                            || (csInputCellData[i].GetReceivePatternID().Equals(LinearReservoirModelWithRainInputDefine.IN_RAINDATA_POINT)))
                    {
                        //None
                    }
                    else
                    {
                        csErrorInf.AddCheckErrorData(GetID(), LinearReservoirModelWithRainInputDefine.HYDROLOGY_CUSTOM_RESERVOIR_KIND,
                            "Unexpected receive data type. (Received from "
                            + csInputCellData[i].GetUpperElementID().ToString() + ")");

                        bResult = false;
                    }
                }
            }
            return bResult;
        }

        protected override bool SendConnectionCheck(ref McStructErrorInfo csErrorInf, 
            Int64 lOutputDataNum, McSendCellDataIF[] csOutputCellData)
        {
            bool bResult = true;

            // A missing output only warns and leaves the result true, so the model can run without
            // a downstream link.
            if (lOutputDataNum == 0)
            {
                csErrorInf.AddCheckWarningData(GetID(), LinearReservoirModelWithRainInputDefine.HYDROLOGY_CUSTOM_RESERVOIR_KIND,
                    "No send port.");
            }
            else if (lOutputDataNum > 0)
            {
                for (Int64 i = 0; i < lOutputDataNum; i++)
                {
                    if (csOutputCellData[i].GetSendPatternID().Equals(LinearReservoirModelWithRainInputDefine.OUT_PATTERN_BOTTOM))
                    {
                        //None
                    }
                    else
                    {
                        csErrorInf.AddCheckErrorData(GetID(), LinearReservoirModelWithRainInputDefine.HYDROLOGY_LINEAR_RESERVOIR_KIND,
                            "Unexpected send data type. (Send To "
                            + csOutputCellData[i].GetLowerElementID().ToString() + ")");

                        bResult = false;
                    }
                }
            }

            return bResult;
        }

        protected override bool Initialize(ref McPropertyInfoRoot csInitialData,
            Int64 lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            McLog.DebugOut(m_csSimTime, GetID(), this.GetType().ToString(), "Initialize", "<<Init>>");

            McInitialInfo csInfoBuffOrg = csInitialData as McInitialInfo;
            // If the initial data is not an McInitialInfo, storage keeps whatever value the buffer
            // already holds and the method still reports success.
            if (csInfoBuffOrg != null)
            {
                csInfoBuffOrg.GetInfo("m_storage", ref mInf.m_storage);
                
                // Outflow is derived from storage so the values sent match the starting storage.
                // For example, storage 10 m3 with k 0.66 gives 6.6 m3/s.
                mInf.m_outflow = mInf.m_storage * mInf.m_k;
            
            }
            return true;
        }

        protected override bool OnlineInitialize(ref McPropertyInfoRoot csInitialData,
            Int64 lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            // Online start reloads nothing and leaves mInf unchanged.
            return true;
        }

        protected override Int64 Calculate(Int64 lInputDataNum, ref McReceiveCellDataIF[] csInputCellData)
        {
            McLog.DebugOut(m_csSimTime, GetID(), this.GetType().ToString(), "Calculate", "<<Start>>");

            double dInflwt0 = 0.0;
            double dInflwt1 = 0.0;
            double dRaint0 = 0.0;
            double dRaint1 = 0.0;

            HySCellData csCell = null;
            for (long i = 0; i < lInputDataNum; i++)
            {
                if (csInputCellData[i].GetReceivePatternID().Equals(LinearReservoirModelWithRainInputDefine.IN_PATTERN_TOP))
                {
                    // These two reads sample each input at the start and at the end of the step.
                    // The port's interpolation supplies values that fall between stored points.
                    // Inflow from several TopIn ports is summed.
                    csInputCellData[i].SetCurrentTime(m_csSimTime);
                    csCell = csInputCellData[i].GetInterpolatedCell(0);
                    dInflwt0 += csInputCellData[i].Data(csCell, 0);

                    csInputCellData[i].SetCurrentTime(m_csSimTime + m_csDltTime);
                    csCell = csInputCellData[i].GetInterpolatedCell(0);
                    dInflwt1 += csInputCellData[i].Data(csCell, 0);
                }
                else
                {
                    // Any port that is not TopIn is treated as rainfall. With more than one, the
                    // last port read overwrites the earlier values instead of adding to them.
                    csInputCellData[i].SetCurrentTime(m_csSimTime);
                    csCell = csInputCellData[i].GetInterpolatedCell(0);
                    dRaint0 = csInputCellData[i].Data(csCell, 0);

                    csInputCellData[i].SetCurrentTime(m_csSimTime + m_csDltTime);
                    csCell = csInputCellData[i].GetInterpolatedCell(0);
                    dRaint1 = csInputCellData[i].Data(csCell, 0);
                }
            }

            // Converts rain in mm/hour over m_area m2 into m3/s: divide by 1000 to get metres and
            // by 3600 to get seconds. For example, 36 mm/h on 100 m2 adds 0.001 m3/s.
            dInflwt0 += mInf.m_area * dRaint0/1000/3600;
            dInflwt1 = dInflwt1 + mInf.m_area * dRaint1/1000/3600;
            // Trapezoidal step of dS/dt = I - kS, split across these two lines: S1(1/dt + k/2) =
            // (I0+I1)/2 + S0(1/dt - k/2). With dt 10, k 0.1, S0 100 and I0 = I1 = 1, the numerator
            // is 1 + 100*0.05 = 6 and the divisor is 0.15, so S1 = 40 and outflow is 4.
            mInf.m_storage = (dInflwt0 + dInflwt1) / 2 + mInf.m_storage * (1 / mInf.m_dt - mInf.m_k / 2);
            mInf.m_storage = mInf.m_storage / (1 / mInf.m_dt + mInf.m_k / 2);
            mInf.m_outflow = mInf.m_storage * mInf.m_k;

            return 0;
        }

        protected override Int64 DataFusion(Int64 lOutputDataNum, ref McSendCellDataIF[] csOutputCellData)
        {
            McLog.DebugOut(m_csSimTime, GetID(), this.GetType().ToString(), "DataFusion", "<<Start>>");
            HySCellData[] csCell = null;

            for (Int64 i = 0; i < lOutputDataNum; i++)
            {
                // Every output port gets the same pair of values. Slot 0 is flow and slot 1 is
                // storage, in the order the factory declares for the BottomOut pattern.
                csCell = csOutputCellData[i].PrepareSendCellD1();

                csCell[0].m_dData[0] = mInf.m_outflow;
                csCell[0].m_dData[1] = mInf.m_storage;
            }
            return 0;
        }

        public override bool SetProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            McLog.DebugOut(m_csSimTime, GetID(), this.GetType().ToString(), "SetProperty", "<<Init>>");

            // The buffer must be the type built by the factory's CreateCalInfo; any other type
            // makes this cast throw.
            mInf = (LinearReservoirModelWithRainInputInfo)m_csCalInfo;

            McCellModelPropertyInfo csInfoBuffOrg = csCellMdlPropertyInfo as McCellModelPropertyInfo;
            if (csInfoBuffOrg != null)
            {
                // The same step time feeds both the time increment that Calculate uses to sample
                // the end of the step and m_dt in the storage formula.
                m_csDltTime = new HySTime(csInfoBuffOrg.GetStepTime());
                
                mInf.m_dt = csInfoBuffOrg.GetStepTime(); 

                // These keys must match the ones declared in the factory's CreateModelProperty,
                // where the defaults are 0.66 for m_k and 100 for m_area.
                csInfoBuffOrg.GetInfo("m_k", ref mInf.m_k);
                csInfoBuffOrg.GetInfo("m_area", ref mInf.m_area);
            }

            return true;
        }

        public override bool SetOnlineProperty(McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            //-----------------------------
            // 制約 4
            // このクラスでは、オンライン値を受け付けない。
            //-----------------------------
            return true;
        }
    }
}
