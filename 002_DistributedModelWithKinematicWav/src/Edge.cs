/*
 * Models one element of a drainage network, either a hillslope land mass (atr 1) or a channel (atr
 * 2), and routes discharge through it with a kinematic wave. Each Edge is built from one
 * topographic text line by TopographicData, which records its upper edges only by number. Callers
 * then attach the matching objects with RegisterUpperEdge and set routing constants and node
 * arrays with ParametersInFlowModel. DistributionRate and CalcUpperArea must follow, in that
 * order, with upstream edges done first. After initial discharge is set, Calculate advances one
 * time step, reading each upper edge's lower-end discharge.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using CommonMP.HYMCO.Interface;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;

using PridaVia.Properties;


namespace PridaVia
{
    /// <summary>
    /// mQc holds node discharges of the current step and mQn those of the new step. Both have mN +
    /// 1 nodes, indexed 0 (upper end) to mN (lower end).
    /// </summary>
    public class Edge
    {
        protected Int64 mNum;		// edge number
        protected double mX;		// center of gravity X
        protected double mY;		// center of gravity Y
        protected double mZ;		// lowest altitude
        protected int mAtr;		    // edge status, lake:non rain = 0,channel = 2, land mass = 1
        protected double mL;		// channel length
        protected double mArea; // area
        protected double mWidth;	// channel width
        protected double mGrd;		// gradient
        protected double mCos;		// cos(tan^-1(gradient))

        protected int numberOfUpperEdges;	// number of upper edges
        protected Int64[] upperEdgeNumArray;	// array of upper edge numbers        
        protected Edge[] upperEdgeArray;	// array of pointers to upper edges
        protected int numberOfLowerEdges;	// number of lower edge
        protected Int64[] lowerEdgeNumArray;	// array of lower edge numbers
        protected Edge[] lowerEdgeArray;	// array of pointers to lower edges
        protected bool lowestEdge;	    // is the lowest edge?
        protected double mUpperArea;	    // sum of upper edges' area

        protected Int64 mGx;			// upper end X
        protected Int64 mGy;			// upper end Y

        protected double mMan;	// Manning's coefficient [m^-1/3 s]
        protected double mKa;		// correction parameter of velocity in storage phase
        protected double mD;		// soil depth [mm]
        protected double mDa;		// air-entry water deficit
        protected double mDm;		// transition water deficit
        protected double mBeta;	// storage coefficient
        protected double mAlpha;	// parameter in definition of lateral flow
        protected double mVa;		// downward velocity of air entry boundary by horizontal flow [m/s]
        protected double mM;		// exponent in kinematic wave (usually Manning=0.6 and Darcy=1.0)
        public int mN;		// number of spatial divisions
        protected int mDt;		// time step size[s]
        protected double mTheta;	// weighted coefficient [-]
        protected double mCmin;	// minimum value of propagation speed [m/s]
        protected double mQlevel;	// discharge unit [m^3/s]
        protected double mEps;	// error tolerance
        protected double mDist;		// distribution rate of the upper discharge evenly (0 ~ 1)

        protected double[] mQc;		// inflow discharge from the upper edge and local inflow
        protected double mDx;		// length per level [m]
        public double[] mQn;		// out flow

        protected double mQsmall;		// small discharge [m^3/s]
        protected double mSarea;		// saturated area at the normal depth (convert from mass to plane coordinate) [m^2]
        protected double mStorage;		// amount of storage [mm]
        protected double mHaverage;		// average air-entry water deficit [mm]
        protected double mActEvp;		//Actual evp 
                                        // Methods
        public Int64 Num() { return mNum; }
        public int Atr() { return mAtr; }
        public double Length() { return mL; }
        public double Area() { return mArea; }
        public double Width() { return mWidth; }
        public double Gradient() { return mGrd; }
        public double Cos() { return mCos; }
        public int NumberOfUpperEdges() { return numberOfUpperEdges; }
        public bool LowestEdge() { return lowestEdge; }
        public double UpperArea() { return mUpperArea; }
        public double X() { return mX; }
        public double Y() { return mY; }
        public double Z() { return mZ; }

        public Int64 Gx() { return mGx; }
        public Int64 Gy() { return mGy; }
        public void Gx(Int64 wgx) { mGx = wgx; }
        public void Gy(Int64 wgy) { mGy = wgy; }
        public Int64 UpperEdgeNumArray(int i) { return upperEdgeNumArray[i]; }
        public int N() { return mN; }
        /// <summary>
        /// Fills the first empty slot, so pointers must be registered in the same order as
        /// upperEdgeNumArray, because index i pairs a number with its pointer. Returns false once
        /// every slot is taken, or always when the edge has no upper edges.
        /// </summary>
        public bool RegisterUpperEdge(Edge p)
        {
            for (int i = 0; i < numberOfUpperEdges; i++)
            {
                if (upperEdgeArray[i] == null)
                {
                    upperEdgeArray[i] = p;
                    return true;
                }
            }
            return false;
        }
        public Edge()
        {
            mL = 0.0;
            mGrd = 0.0;
            mArea = 0.0;
            mWidth = 0.0;
            mGx = 0;
            mGy = 0;
        }

        /// <summary>
        /// Tokens are split on spaces and colons. After the edge number, types 2/3 give x y z.
        /// Types 4/5 give two endpoints as number x y z each, and the centre is their midpoint.
        /// Then follow the upper count and numbers, the lower count and numbers, and atr. Land
        /// masses then give length, slope tangent and area, and types 3/5 end with a distribution
        /// rate and an upper area.
        /// </summary>
        public void TopographicData(string fpstring, int wTopoDataType)
        {
            string[] wTokenstring;
            int strct = 0;
            wTokenstring = fpstring.Split(new char[] { ' ', ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            mNum = Int64.Parse(wTokenstring[strct++]);
            if ((wTopoDataType == 2) || (wTopoDataType == 3))
            {
                mX = double.Parse(wTokenstring[strct++]);
                mY = double.Parse(wTokenstring[strct++]);
                mZ = double.Parse(wTokenstring[strct++]);
            }
            else if ((wTopoDataType == 4) || (wTopoDataType == 5))
            {
                Int64 wNum2;
                double wX1, wY1, wZ1, wX2, wY2, wZ2;
                wNum2 = Int64.Parse(wTokenstring[strct++]);
                wX1 = double.Parse(wTokenstring[strct++]);
                wY1 = double.Parse(wTokenstring[strct++]);
                wZ1 = double.Parse(wTokenstring[strct++]);
                wNum2 = Int64.Parse(wTokenstring[strct++]);
                wX2 = double.Parse(wTokenstring[strct++]);
                wY2 = double.Parse(wTokenstring[strct++]);
                wZ2 = double.Parse(wTokenstring[strct++]);
                mX = 0.5 * (wX1 + wX2);
                mY = 0.5 * (wY1 + wY2);
                mZ = 0.5 * (wZ1 + wZ2);
            }

            numberOfUpperEdges = Int32.Parse(wTokenstring[strct++]);
            if (numberOfUpperEdges != 0)
            {
                upperEdgeNumArray = new Int64[numberOfUpperEdges];
                upperEdgeArray = new Edge[numberOfUpperEdges];
                for (int i = 0; i < numberOfUpperEdges; i++) { upperEdgeArray[i] = null; }
                for (int i = 0; i < numberOfUpperEdges; i++)
                {
                    upperEdgeNumArray[i] = Int64.Parse(wTokenstring[strct++]);
                }
            }
           
            int wLowerEdges = Int32.Parse(wTokenstring[strct++]);

            bool wNegativeLowerEdge = false;
            // Lower-edge numbers are only checked for sign and are not stored.
            for (int i = 0; i < wLowerEdges; i++) if ((Int64.Parse(wTokenstring[strct++])) < 0) wNegativeLowerEdge = true;

            mAtr = Int32.Parse(wTokenstring[strct++]);
            // A channel is the lowest edge only when none of its lower-edge numbers is negative.
            if ((mAtr == 2) && !wNegativeLowerEdge) 
            { 
                lowestEdge = true;
            }
            else
            { 
                lowestEdge = false;
            }

            if (mAtr == 1)
            {
                double wlength, wwidth, warea;
                wlength = Double.Parse(wTokenstring[strct++]);
                wwidth = Double.Parse(wTokenstring[strct++]);
                warea = Double.Parse(wTokenstring[strct++]);
                mArea = warea;
                // Example: length 100, tangent 0.75, area 5000 gives width 5000/100 = 50 and slope
                // length 100·√1.5625 = 125. atan gives sin = 0.6 as mGrd and cos = 0.8 as mCos.
                mWidth = mArea / wlength;
                mL = wlength * System.Math.Sqrt(1.0 + wwidth * wwidth);
                wwidth = System.Math.Atan(wwidth);
                mGrd = System.Math.Sin(wwidth);
                mCos = System.Math.Cos(System.Math.Asin(mGrd));
            }
            // These values are replaced if DistributionRate or CalcUpperArea runs afterwards.
            if ((wTopoDataType == 3) || (wTopoDataType == 5))
            {
                double warea, wdist;
                wdist = Double.Parse(wTokenstring[strct++]);
                warea = Double.Parse(wTokenstring[strct++]);
                mDist = wdist;
                mUpperArea = warea;
            }
        }

        /// <summary>
        /// Must run after TopographicData because it reads mAtr, mGrd and mL. Channels keep mDx at
        /// 0, which is why CalcSatArea and CalcStorage are only reached for land masses.
        /// </summary>
        public void ParametersInFlowModel(double man, double m, double ka, double d, double da, double dm, double beta, double theta, double cmin, double Qlevel, double eps, int ndiv, int dt)
        {
            mMan = man;
            mM = m;
            mKa = ka;
            mD = d;
            mDa = da;
            mDm = dm;
            mBeta = beta;
            mTheta = theta;
            mCmin = cmin;
            mQlevel = Qlevel;
            mEps = eps;
            mN = ndiv;
            mDt = dt;
            mQc = new double[mN + 1];
            mQn = new double[mN + 1];

            if (mAtr == 1)
            {
                // Manning-type coefficient √gradient / n used for surface flow above the air-entry
                // deficit.
                mAlpha = System.Math.Sqrt(mGrd) / mMan;
                mVa = mKa * mGrd;
                mDx = mL / mN;
            }

            // Converts mQlevel·mEps from mm/h to m/s. For example, 1 × 0.01 gives 2.78e-9, which
            // Calculate multiplies by the contributing area to get a discharge threshold.
            mQsmall = mQlevel * mEps * (1.0e-03) / 3600.0;
        }

        public void Discharge(double disUpperEnd, double disLowerEnd)
        {
            mQn[0] = mQc[0] = disUpperEnd;
            mQn[mN] = mQc[mN] = disLowerEnd;
            for (int i = 1; i <= (mN - 1); i++)
            {
                // Linear interpolation between the ends. For example, mN = 4 with ends 0 and 8
                // gives nodes 0, 2, 4, 6, 8.
                mQn[i] = mQc[i] = mQc[0] + (mQc[mN] - mQc[0]) / mN * i;
            }
        }

        public double Discharge_UpperEnd()
        {
            return mQc[0];
        }

        public double Discharge_LowerEnd()
        {
            return mQc[mN];
        }

        /// <summary>
        /// disAllNode must hold at least mN + 1 values. Both arrays get the same state so the next
        /// Calculate starts from it.
        /// </summary>
        public void DischargeAllNodeInit(double[] disAllNode)
        {
            for (int i= 0; i <= mN; i++)
            {
                mQc[i] = mQn[i] = disAllNode[i];
            }
        }
        public void DischargeAllNode(ref double[] disAllNode)
        {
            for (int i = 0; i <= mN; i++)
            {
                disAllNode[i] = mQn[i];
            }
        }

          /// <summary>
          /// wqsat is the discharge at which flow exceeds the capacity below the air-entry deficit.
          /// Each segment adds full width·dx when both end nodes reach wqsat, nothing when neither
          /// does, and otherwise the part on the saturated side of the linearly interpolated
          /// crossing point.
          /// </summary>
          public void CalcSatArea()
        {
            mSarea = 0.0;

            double wqsat = mVa * mWidth * (mDa - mDm);

            for (int i = 1; i <= mN; i++)
            {
                if (mQn[i - 1] >= wqsat)
                {
                    if (mQn[i] >= wqsat)
                        mSarea += mWidth * mDx;
                    else
                        mSarea += mWidth * mDx * (wqsat - mQn[i - 1]) / (mQn[i] - mQn[i - 1]);
                }
                else
                {
                    if (mQn[i] >= wqsat)
                        mSarea += mWidth * (mDx - mDx * (wqsat - mQn[i - 1]) / (mQn[i] - mQn[i - 1]));
                    else
                        mSarea += 0.0;
                }
            }

            // Projects the slope-length area onto the horizontal plane.
            mSarea *= mCos;
        }

        /// <summary>
        /// Inverts the three-regime discharge relation at each node to get a deficit-depth value,
        /// then integrates it by trapezoids. The regimes are a power law below va/β·dm, linear up
        /// to va/β·dm + va(da−dm), and Newton's method above that for α(h−da)^m + va(h−dm) +
        /// va/β·dm = q/width.
        /// </summary>
        public void CalcStorage()
        {
            double[] walpha = new double[mN + 1];

            for (int i = 0; i <= mN; i++)
            {
                // Zero width or a discharge under 1e-8 is treated as an empty node.
                if (mWidth == 0)
                {
                    walpha[i] = 0.0;
                }
                else if (mQn[i] < 1.0e-8)
                {
                    walpha[i] = 0.0;
                }
                else if ((mQn[i] / mWidth) < (mVa / mBeta * mDm))
                {
                    walpha[i] = System.Math.Pow(mQn[i] / mWidth * mBeta / (mDm * mVa), 1 / mBeta) * mDm;
                }
                else if ((mQn[i] / mWidth) < (mVa / mBeta * mDm + mVa * (mDa - mDm)))
                {
                    walpha[i] = mDm + ((mQn[i] / mWidth) - (mVa / mBeta * mDm)) / mVa;
                }
                else
                {
                    // Newton-Raphson method
                    double old, new_, q, aold;
                    // The starting guess ignores the linear terms' growth above da, so the loop
                    // only has to correct it. The loop stops when successive residuals differ by
                    // less than mEps or after 10001 passes.
                    old = mDa + System.Math.Pow((mQn[i] / mWidth - (mVa * (mDa - mDm) + mVa / mBeta * mDm)) / mAlpha, 1 / mM);
                    q = System.Math.Pow(old - mDa, mM - 1);
                    aold = mAlpha * q * (old - mDa) + (mVa) * (old - mDm) + mVa / mBeta * mDm;
                    for (int k = 0; k <= 10000; k++)
                    {
                        old = old - (aold - (mQn[i] / mWidth)) / (mAlpha * mM * q + mVa);
                        q = System.Math.Pow(old - mDa, mM - 1);
                        new_ = mAlpha * q * (old - mDa) + (mVa) * (old - mDm) + mVa / mBeta * mDm;


                        if (System.Math.Abs(new_ - aold) < mEps) break;
                        aold = new_;
                    }

                    walpha[i] = old;

                }
            }

            mStorage = 0.0;
            mHaverage = 0.0;
            for (int i = 1; i <= mN; i++)
            {
                mStorage += (walpha[i - 1] + walpha[i]) * mDx * 0.5 * mWidth;
                mHaverage += (walpha[i - 1] + walpha[i]) * 0.5;
            }
            // mHaverage is the mean of the mN segment averages, which Evalpha uses next step.
            mHaverage /= mN;
        }

        /// <summary>
        /// Scales evaporation by how close the average deficit is to dm. Below it, a cosine ramp
        /// rises from 0 toward 1, and at or above it the factor is 1. Example with factor 1: x =
        /// 0.3 gives 2·0.377/(1 + 0.307) ≈ 0.577.
        /// </summary>
        public double Evalpha()
        {
            double walpha = 0.3 ;
            double wwaverage = mHaverage / mD;
            double wD = mDm / mD;
            double wwdeficit, pi = 3.14;
            if (wwaverage < wD)
            {
                wwdeficit = 0.5 * (1.0 - System.Math.Cos(wwaverage / wD * pi)) ;
            }
            else
            {
                wwdeficit = 1.0;
            }
            double w_sholhenrys = wwdeficit * walpha;
            return 2.0 * System.Math.Pow(w_sholhenrys, 0.81) / (1.0 + System.Math.Pow(w_sholhenrys, 0.98));
        }

        /// <summary>
        /// r and e are in the same units (r is converted from mm/h below). Upper edges must already
        /// have run this step for their current outflow to be read, otherwise the previous step's
        /// value is used.
        /// </summary>
        public bool Calculate(double r, double e)
        {
            double[] wctemp = new double[mN + 1];

            /// 上流エッジからの流出量を足し合わせる
            mQn[0] = 0.0; // discharge inputs into the node number zero
            for (int i = 0; i < numberOfUpperEdges; i++)
            {
                if (upperEdgeNumArray[i] > 0)
                {
                    // Only upper edges with positive numbers feed the upper node, and their
                    // pointers must be registered.
                    mQn[0] += upperEdgeArray[i].DischargeLowerEnd();
                }
            }
            mQn[0] *= mDist;

            if (mAtr == 2) // drainage canal
            {
                // A channel passes its inflow straight through. mQc[mN] is set now so that
                // downstream edges calling DischargeLowerEnd see this step's value.
                mQc[mN] = mQn[0];
                for (int i = 1; i <= mN; i++)
                {
                    mQn[i] = mQn[0];
                }
                return true;
            }
            else	// land mass
            {
                double wdt, alpha;
                wdt = mDt;
                alpha = Evalpha();
                mActEvp = alpha * e;
                r -= mActEvp;// 2011.03.29 make based on the evaporation

                /// include unit conversion for r
                /// r [mm/h] ->[m/s]  * cos(gradient)
                double wr;
                // Example: 36 mm/h gives 36·0.001/3600 = 1e-5 m/s, then scaled by cos(slope).
                wr = r * 0.001 / 3600.0;
                wr = wr * mCos;

                /// カスケードに上流から流れ込む量の計算	
                double wqtemp = mUpperArea;
                for (int i = 1; i <= mN; i++)
                {
                    double whtemp = mWidth; // the width at the edge center
                    // Contributing area grows down the slope from the upper area, so the trace
                    // threshold wqsmall increases toward the outlet.
                    wqtemp += whtemp * mDx;

                    double wqsmall = mQsmall * wqtemp;	// threshold level for the trace of flow
                    // Mid-segment unit discharge comes from the previous step, so the celerity is
                    // explicit while discharge is solved implicitly.
                    double qunit = 0.5 * (mQc[i - 1] + mQc[i]) / whtemp;	// unit discharge at (i - 0.5)-th space
                    wctemp[i] = PropagationSpeed(mAlpha, mVa, mDa, mDm, mBeta, mM, wqsmall / whtemp, qunit);		// propagation speed at (i - 0.5)-th space

                    // setting of minimum propagation speed
                    if (wctemp[i] < mCmin)
                    {
                        wctemp[i] = mCmin;
                    }
                    // Theta-weighted solution of dQ/dt + c·dQ/dx = c·width·r. The new value at
                    // node i uses the already updated mQn[i−1], so the sweep must run upstream to
                    // downstream. With θ = 1 it is fully implicit in space.
                    mQn[i] = (mQc[i] + mTheta * wctemp[i] * (wdt / mDx * mQn[i - 1] + wdt * whtemp * wr)
                        - (1.0 - mTheta) * wctemp[i] * wdt * ((mQc[i] - mQc[i - 1]) / mDx - wr * whtemp)) / (1.0 + mTheta * wctemp[i] * wdt / mDx);
                    if (mQn[i] < 0.0)
                    {
                        mQn[i] = 0.0;
                    }
                }

                // Saturated area and storage are computed from the new mQn before it is copied
                // into mQc.
                CalcSatArea();	// calculate saturated area

                CalcStorage();	// calculate storage amount

                // swaping current and new made through above computation 
                for (int i = 0; i <= mN; ++i)
                {
                    // Copying makes the new state the current one for the next step and for
                    // downstream DischargeLowerEnd calls.
                    mQc[i] = mQn[i];
                }

                return true;
            }

		}

        public double DischargeLowerEnd()
        {
            return mQc[mN];
        }

        /// <summary>
        /// Channel: the inflow is split equally among itself and its negative-numbered upper edges,
        /// so two of them give 1/3. Land mass: the share is own width·√gradient over the sum
        /// including negative-numbered land neighbours. For example, 50·0.2 = 10 against a
        /// neighbour's 30·0.2 = 6 gives 10/16 = 0.625. Any channel neighbour switches to the equal
        /// split. Pointers for negative numbers must be registered.
        /// </summary>
        public void DistributionRate()
        {
            // the edge whose atr is 2 has only one lower edge
            if (mAtr == 2)
            {
                int wNumberOfUpperEdges = 1; // Upper edge of drainage canal is itself.
                for (int i = 0; i < numberOfUpperEdges; i++)
                {
                    if (upperEdgeNumArray[i] < 0)
                    {
                        wNumberOfUpperEdges++;
                    }
                }
                mDist = 1.0 / wNumberOfUpperEdges;
            }
            else // land mass
            {
                double wLowerMax = mWidth * System.Math.Sqrt(mGrd);
                double wLowerUpper = wLowerMax;

                int wNumberOfUpperEdges = 1; // the edge itself is counted
                bool wUpperCanal = false;          // set when an upper edge is a drainage canal
                for (int i = 0; i < numberOfUpperEdges; i++)
                {
                    if (upperEdgeNumArray[i] < 0)
                    {
                        wNumberOfUpperEdges++;
                        if (upperEdgeArray[i].Atr() == 1)
                        {
                            wLowerUpper += upperEdgeArray[i].Width() * System.Math.Sqrt(upperEdgeArray[i].Gradient());
                        }
                        else if (upperEdgeArray[i].Atr() == 2)
                        {
                            wUpperCanal = true;
                        }
                    }
                }
                if (wUpperCanal == false)	// if no upper edge is a drainage canal
                {
                    mDist = wLowerMax / wLowerUpper;
                }
                else
                    mDist = 1.0 / wNumberOfUpperEdges;
            }
        }

		/// <summary>
		/// Needs mDist from DistributionRate and upper edges whose own UpperArea is already
		/// computed. Each positive-numbered land upper edge adds its area plus its upper area.
		/// </summary>
		public void CalcUpperArea()
		{
			mUpperArea = 0.0;
			for (int i = 0; i < numberOfUpperEdges; i++)
			{
				if (upperEdgeNumArray[i] > 0)
				{
					if (upperEdgeArray[i].Atr() == 1)
					{
						mUpperArea += upperEdgeArray[i].Area() + upperEdgeArray[i].UpperArea();
					}
					else if (upperEdgeArray[i].Atr() == 2)
					{
                        // 上流の流路の上流の集水面積が入らないようにしなければならない
					}
				}
			}
            mUpperArea *= mDist; // 2011.03.29 this is for fuji river which has multiple upstream lake intakes
        }

		/// <summary>
		/// Returns the celerity dq/dh of the same three-regime relation used in CalcStorage. It is
		/// va·(h/dm)^(β−1) below the first threshold, va between the thresholds, and
		/// α·m·(h−da)^(m−1) + va above, where h comes from Newton iteration. Returns 0 after more
		/// than 10001 iterations, which Calculate then raises to mCmin.
		/// </summary>
		public double PropagationSpeed(double aAlpha, double aVa, double aDa, double aDm, double aBeta, double aM, double aQeps, double aQunit)
		{
			// adaptation based on the retention water depth
			double walphatemp, wetatemp, resid, resid_new, wdhdhtemp;

            if (aQunit < aVa / aBeta * aDm)
            {
                walphatemp = System.Math.Pow(aQunit * aBeta / (aVa * aDm), 1 / aBeta) * aDm;
                return aVa * System.Math.Pow(walphatemp / aDm, aBeta - 1);
            }
            else if (aQunit < aVa * (aDa - aDm) + aVa / aBeta * aDm)
            {
                return (aVa);
            }
            else
            {
                // Newton-Rhapson method
                wetatemp = aDa + System.Math.Pow((aQunit - (aVa * (aDa - aDm) + aVa / aBeta * aDm)) / aAlpha, 1 / aM);
                wdhdhtemp = System.Math.Pow(wetatemp - aDa, aM - 1);
                resid = aAlpha * wdhdhtemp * (wetatemp - aDa) + (aVa) * (wetatemp - aDm) + aVa / aBeta * aDm;

                // ===== Newton's iteration approach =====
                for (int k = 0; ; k++) // >> newton iteration loop
                {
                    wetatemp = wetatemp - (resid - aQunit) / (aAlpha * aM * wdhdhtemp + aVa);
                    wdhdhtemp = System.Math.Pow(wetatemp - aDa, aM - 1);
                    resid_new = aAlpha * wdhdhtemp * (wetatemp - aDa) + (aVa) * (wetatemp - aDm) + aVa / aBeta * aDm;
                    if (System.Math.Abs(resid_new - resid) < aQeps) break;
                    resid = resid_new;
                    if (k > 10000) return 0.0;
                }
                return aAlpha * aM * wdhdhtemp + aVa;
            }
        }
        public double Sarea()
        {
            return mSarea;
        }

        public double Storage()
        {
            return mStorage;
        }

        public double ActEvp()
        {
            return mActEvp;
        }
	}

}
