/*
 * Float arithmetic for 2D geometry that keeps rounding error as extra terms. getOrient gives the
 * signed cross product of three points. fastTwoSum and twoProduct return a rounded result and its
 * rounding error as an {error, value} pair. linearExpansionSum, scaleLinearExpansion and
 * robustProduct combine lists of such terms, low parts first and the highest part last.
 * testInterior builds a dot product from these pieces and reads its sign from the last term, and
 * compareAngle ranks segment directions around a shared point using getOrient and testInterior.
 */
using UnityEngine;
using System.Collections.Generic;

public class GraphMath : MonoBehaviour
{
	// a, b, c verctor (x, y)
	public static float getOrient(List<float> pa, List<float> pb, List<float> pc) {
		// Negated cross product of (a - c) and (b - c): for a = (1, 0), b = (0, 1), c = (0, 0) it
		// returns -1, so a counterclockwise turn in a y-up frame is negative and collinear points
		// give 0.
		float adx = pa[0] - pc[0];
		float bdx = pb[0] - pc[0];
		float ady = pa[1] - pc[1];
		float bdy = pb[1] - pc[1];
		
		return -(adx * bdy - ady * bdx);
	}

	public static List<float> fastTwoSum(float a, float b, List<float> result) {
		// Knuth's two-sum, which needs no ordering between a and b: x is the rounded sum and ar +
		// br recovers what rounding lost. For a = 16777216 and b = 1 it gives x = 16777216, bv =
		// 0, av = 16777216, br = 1 and ar = 0, so the result is {1, 16777216}.
		float x = a + b;
		float bv = x - a;
		float av = x - bv;
		float br = b - bv;
		float ar = a - av;

		// A non-empty result list is overwritten at indices 0 and 1; otherwise a new two-element
		// list is allocated.
		if(result != null && result.Count > 0) {
			result[0] = ar + br;
			result[1] = x;
			return (result);
		}

		List<float> temp = new List<float>();
		temp.Add(ar + br);
		temp.Add(x);
		return (temp);
	}

	public static float signum(float x) {
		// NaN fails both tests and yields 0.
		if(x < 0) return -1f;
		if(x > 0) return 1f;
		return 0f;
	}
	
	/// <summary>
	/// 2^12 + 1 splits a value into high and low halves so each partial product of halves is exact
	/// in the product steps below.
	/// </summary>
	private static float SPLITTER = Mathf.Pow(2f, 12f) + 1f;
	// a * b = x + y
	// result = {y, x}
	public static List<float> twoProduct(float a, float b, List<float> result) {
		// Dekker's split: c - (c - a) keeps the upper half of a's bits in ah and al takes the
		// rest, and b is split the same way, so each half product is exact and y collects the
		// rounding error of x. For a = b = 4097 the true product 16785409 does not fit a float, so
		// x = 16785408 and y = 1.
		float x = a * b;
		float c = SPLITTER * a;
		float abig = c - a;
		float ah = c - abig;
		float al = a - ah;
		float d = SPLITTER * b;
		float bbig = d - b;
		float bh = d - bbig;
		float bl = b - bh;
		float y1 = x - ah * bh;
		float y2 = y1 - al * bh;
		float y3 = y2 - ah * bl;
		float y = al * bl - y3;

		if(result != null && result.Count > 0) {
			result[0] = y;
			result[1] = x;
			return (result);
		}

		List<float> temp = new List<float>();
		temp.Add(y);
		temp.Add(x);
		return (temp);
	}

	public static List<float> robustProduct(List<float> a, List<float> b) {
		// Single-term inputs go straight to scaling. These size checks run before the empty check,
		// so an empty list is caught below only when the other list has more than one term.
		if(a.Count == 1) {
			return (scaleLinearExpansion(b, a[0]));
		}
		if(b.Count == 1) {
			return (scaleLinearExpansion(a, b[0]));
		}
		if(a.Count == 0 || b.Count == 0) {
			List<float> zero = new List<float>();
			zero.Add(0f);
			return (zero);
		}

		// Each term of the shorter list scales the longer one, and the partial products are merged
		// into a running sum that starts as {0}.
		List<float> sum = new List<float>();
		sum.Add(0f);
		if(a.Count < b.Count) {
			for(int i = 0 ; i < a.Count ; i++) {
				sum = linearExpansionSum(sum, scaleLinearExpansion(b, a[i]));
			}
		} else {
			for(int i = 0 ; i < b.Count ; i++) {
				sum = linearExpansionSum(sum, scaleLinearExpansion(a, b[i]));
			}
		}
		return (sum);
	}

	private static List<float> scalarScalar(float a, float b) {
		// The same two-sum as fastTwoSum, but the error term is kept in front of x only when its
		// magnitude exceeds 0.01, giving one or two terms.
		float x = a + b;
		float bv = x - a;
		float av = x - bv;
		float br = b - bv;
		float ar = a - av;
		float r = ar + br;
		List<float> result = new List<float>();
		if(Mathf.Abs(r) > 0.01f) {
			result.Add(r);
			result.Add(x);
			return (result);
		}
		result.Add(x);
		return (result);
	}

	/// <summary>
	/// Terms with magnitude at or below this threshold are dropped from an expansion, not only
	/// exact zeros.
	/// </summary>
	private const float EPSILON = 0.01f;
	// https://www.cs.cmu.edu/~quake/robust.html (Fast_Expansion_Sum_Zeroelim)
	// expansion must be nonoverlapping and increasing order of magnitude.
	// e = [..., e0] (x^ei <> x^ei+1),
	// f = [..., f0] (x^fi <> x^fi+1),
	// e + f = [...., (e0 + f0)]
	public static List<float> linearExpansionSum(List<float> e, List<float> f) {
		// The | 0 leaves the counts unchanged; two single terms reduce to scalarScalar.
		int elen = e.Count | 0, flen = f.Count | 0;
		if(elen == 1 && flen == 1) {
			return (scalarScalar(e[0], f[0]));
		}
		int count = elen + flen;
		// One slot per input term is the most the merge can emit; h is trimmed to hIndex at the
		// end.
		List<float> h = new List<float>(count);
		for(int i = 0 ; i < count ; i++) {
			h.Add(0f);
		}
		int hIndex = 0, eIndex = 0, fIndex = 0;
		float enow = 0f;
		if(e.Count > eIndex) enow = e[eIndex];
		float eabsnow = Mathf.Abs(enow);
		float fnow = 0f;
		if(f.Count > fIndex) fnow = f[fIndex];
		float fabsnow = Mathf.Abs(fnow);
		// The two smallest-magnitude inputs are taken first, with ties going to f, and added so
		// that Q holds their rounded sum and sbar its error.
		float Q, Qnew;

		// placed smallest exponential at Q because x^-52 not equals 0
		// calc smallest exp value and fill Q  and subclease exp counter.
		if(eabsnow < fabsnow) {
			Q = enow;
			eIndex++;
			if(eIndex < elen) {
				if(e.Count > eIndex) enow = e[eIndex];
				eabsnow = Mathf.Abs(enow);
			}
		} else {
			Q = fnow;
			fIndex++;
			if(fIndex < flen) {
				if(f.Count > fIndex) fnow = f[fIndex];
				fabsnow = Mathf.Abs(fnow);
			}
		}
		// stop of the index of Q
		if( (eIndex < elen && eabsnow < fabsnow) || fIndex >= flen) {
			// The second pick takes from e when e's next term is smaller or f is exhausted.
			Qnew = enow;
			eIndex++;
			if(eIndex < elen) {
				if(e.Count > eIndex) enow = e[eIndex];
				eabsnow = Mathf.Abs(enow);
			}
		} else {
			Qnew = fnow;
			fIndex++;
			if(fIndex < flen) {
				if(f.Count > fIndex) fnow = f[fIndex];
				fabsnow = Mathf.Abs(fnow);
			}
		}
		// fastTwoSum
		float Qnewsum = Qnew + Q;
		float Qnewv = Qnewsum - Qnew;
		float t1 = Q - Qnewv;
		float sbar = t1;
		Q = Qnewsum;
		// Each next-smallest term is added to the carried error sbar, and that step's rounding
		// error is emitted if it exceeds EPSILON. The result is then two-summed into Q, leaving
		// the new error in sbar, so emitted terms grow in magnitude.
		while(eIndex < elen && fIndex < flen) {
			if(eabsnow < fabsnow) {
				Qnew = enow;
				eIndex++;
				if(eIndex < elen) {
					if(e.Count > eIndex) enow = e[eIndex];
					eabsnow = Mathf.Abs(enow);
				}
			} else {
				Qnew = fnow;
				fIndex++;
				if(fIndex < flen) {
					if(f.Count > fIndex) fnow = f[fIndex];
					fabsnow = Mathf.Abs(fnow);
				}
			}
			Qnewsum = Qnew + sbar;
			Qnewv = Qnewsum - Qnew;
			t1 = sbar - Qnewv;

			// Requiring hIndex + 1 < Count keeps the last slot free so the final Q always fits.
			if(Mathf.Abs(t1) > EPSILON && h.Count > hIndex + 1) h[hIndex++] = t1;
			// twoSum
			float sum = Q + Qnewsum;
			float sumbv = sum - Q;
			float sumav = sum - sumbv;
			float sumbr = Qnewsum - sumbv;
			float sumar = Q - sumav;
			sbar = sumar + sumbr;
			Q = sum;
		}

		// At most one of these tail loops has terms left after the merge; it folds in the rest of
		// e or f the same way.
		while(eIndex < elen) {
			Qnew = enow;
			//fastTwoSum
			Qnewsum = Qnew + sbar;
			Qnewv = Qnewsum - Qnew;
			t1 = sbar - Qnewv;

			if(Mathf.Abs(t1) > EPSILON && h.Count > hIndex + 1) h[hIndex++] = t1;
			// twoSum
			float sum = Q + Qnewsum;
			float sumbv = sum - Q;
			float sumav = sum - sumbv;
			float sumbr = Qnewsum - sumbv;
			float sumar = Q - sumav;
			sbar = sumar + sumbr;
			Q = sum;

			eIndex++;
			if(eIndex < elen && e.Count > eIndex) enow = e[eIndex];
		}

		while(fIndex < flen) {
			Qnew = fnow;
			//fastTwoSum
			Qnewsum = Qnew + sbar;
			Qnewv = Qnewsum - Qnew;
			t1 = sbar - Qnewv;

			if(Mathf.Abs(t1) > EPSILON && h.Count > hIndex + 1) h[hIndex++] = t1;
			// twoSum
			float sum = Q + Qnewsum;
			float sumbv = sum - Q;
			float sumav = sum - sumbv;
			float sumbr = Qnewsum - sumbv;
			float sumar = Q - sumav;
			sbar = sumar + sumbr;
			Q = sum;

			fIndex++;
			if(fIndex < flen && f.Count > fIndex) fnow = f[fIndex];
		}

		// The leftover error and then the final sum come last, so the largest term ends the list.
		// For e = {1, 16777216} and f = {3}, 1 and 3 give Q = 4 with no error, then 16777216 gives
		// Q = 16777220 with sbar = 0, and the result is {16777220}.
		if(Mathf.Abs(sbar) > EPSILON && h.Count > hIndex + 1) h[hIndex++] = sbar;
		if(Mathf.Abs(Q) > EPSILON && h.Count > hIndex) h[hIndex++] = Q;
		// Appends a single 0 when no term was kept.
		if(hIndex == 0 && h.Count > hIndex + 1) h[hIndex++] = 0f;

		if(h.Count > hIndex) {
			h.RemoveRange(hIndex, h.Count - hIndex);
		} else if(h.Count < hIndex) {
			for(int i = 0 ; i < hIndex - h.Count; i++) {
				h.Add(0);
			}
		}
		return (h);
	}

	/// <summary>
	/// Multiplies an expansion by one float. A single term becomes twoProduct's {error, value},
	/// with the error dropped when it is at most EPSILON; e = {4097} and scale = 4097 give {1,
	/// 16785408}.
	/// </summary>
	public static List<float> scaleLinearExpansion(List<float> e, float scale) {
		int elen = e.Count;
		if(elen == 1) {
			List<float> Q1 = twoProduct(e[0], scale, null);
			if(Mathf.Abs(Q1[0]) > EPSILON) {
				return (Q1);
			}
			List<float> result = new List<float>();
			result.Add(Q1[1]);
			return (result);
		}
		List<float> h = new List<float>(2 * elen);
		for(int i = 0 ; i < elen * 2 ; i++) {
			h.Add(0f);
		}
		// Q and T are two-element {low, high} pairs that twoProduct and fastTwoSum fill in place
		// because they are non-empty.
		List<float> Q = new List<float>();
		Q.Add(0.1f);
		Q.Add(0.1f);
		List<float> T = new List<float>();
		T.Add(0.1f);
		T.Add(0.1f);

		int hIndex = 0;
		twoProduct(e[0], scale, Q);
		if(Mathf.Abs(Q[0]) > EPSILON) {
			h[hIndex++] = Q[0];
		}

		// For each further term, the carried high part Q[1] is two-summed with the product's low
		// part and that error is emitted. The product's high part is then added, its rounding
		// error ull is emitted and the rounded value is carried in Q[1]. The 2 * elen slots cover
		// one emit before the loop, two per pass and one after.
		for(int i = 1 ; i < elen ; i++) {
			twoProduct(e[i], scale, T);
			float ti = Q[1];
			fastTwoSum(ti, T[0], Q);
			if(Mathf.Abs(Q[0]) > EPSILON) {
				h[hIndex++] = Q[0];
			}

			float u3 = T[1];
			float Qull = Q[1];
			float Ql = u3 + Qull;
			float ulvl = Ql - u3;
			float ull = Qull - ulvl;
			Q[1] = Ql;
			if(Mathf.Abs(ull) > EPSILON) {
				h[hIndex++] = ull;
			}
		}
		if(Mathf.Abs(Q[1]) > EPSILON) {
			h[hIndex++] = Q[1];
		}
		// If every term was dropped, the result is {0}.
		if(hIndex == 0) {
			h[hIndex++] = 0f;
		}

		if(h.Count > hIndex) {
			h.RemoveRange(hIndex, h.Count - hIndex);
		} else if(h.Count < hIndex) {
			for(int i = 0 ; i < hIndex - h.Count; i++) {
				h.Add(0);
			}
		}
		return (h);
	}

	/// <summary>
	/// Dot product of (a - b) and (c - b), built from two-term differences, with its sign read from
	/// the last, largest term. It is non-negative when the angle at b is at most 90 degrees or a or
	/// c equals b. For collinear points this means a and c are on the same side of b.
	/// </summary>
	private static bool testInterior(List<float> a, List<float> b, List<float> c) {
		// (adx , ady , bdx , bdy)
		List<float> adx = fastTwoSum(a[0], -b[0], null);
		List<float> bdx = fastTwoSum(c[0], -b[0], null);
		List<float> ady = fastTwoSum(a[1], -b[1], null);
		List<float> bdy = fastTwoSum(c[1], -b[1], null);

		// calc ab > 0
		List<float> ab = linearExpansionSum(robustProduct(adx, bdx), robustProduct(ady, bdy));
		return (ab[ab.Count - 1] >= 0);
	}

	/// <summary>
	/// Compare the angle between the two segments AB and CD around the point B.
	/// 辺ABと辺CDのうち、
	/// 点Bを基準に反時計回りに見て、辺ABが辺CDよりも反時計回りならば、1を
	/// 逆ならば-1を返す。
	/// _|_ちょうど重なる場合は、点Aの方が近ければ1、遠ければ-1を返す。
	/// </summary>
	/// <returns>-1 or 0 or 1</returns>
	public static int compareAngle(List<float> a, List<float> b, List<float> c, List<float> d) {
		// B, C, Dが一直線上にあるときは特別な処理を行う。
		var orient2 = getOrient(b, c, d);
		if(orient2 == 0f) {
			// sc and sd give the side of line AB on which C and D lie, each -1, 0 or 1 as signed
			// by getOrient.
			float sc = signum(getOrient(a, b, c));
			float sd = signum(getOrient(a, b, d));

			// C and D on the same side of AB compare as 0 unless both lie on AB. On opposite sides
			// the result is signum(sd - sc), so sc = -1 and sd = 1 give 1.
			if(sc == sd) {
				// 線分が重なるケース
				if(sc == 0) {
					// 線分にBがふくまれていることを調べる
					var a_included = testInterior(a, b, c);
					// With C and D both on line AB, testInterior tells for each whether A is on
					// its side of B: matching answers give 0, otherwise 1 when only C's side holds
					// A.
					var b_included = testInterior(a, b, d);
					if(a_included == b_included) {
						return 0;
					}
					if(a_included) return 1;
					return -1;
				}
				return 0;
			} else {
				// 線分の向きが反転するケース
				if(sd == 0) {
					// D on line AB: C on the positive side gives -1, otherwise -1 when D is on A's
					// side of B and 1 when it is not.
					if(sc > 0) return -1;
					if(testInterior(a, b, d)) return -1;
					return 1;
				}
				if(sc == 0) {
					// The mirror case, with C on line AB, returns the opposite signs.
					if(sd > 0) return 1;
					if(testInterior(a, b, c)) return 1;
					return -1;
				}

				// +-でないケース
				return (int)signum(sd - sc);
			}
		}

		// B, C, Dが一直線上にはないケース
		float orient1 = getOrient(a, b, c);
		// 1の場合と-1の場合に分ける。
		if(orient1 > 0) {
			// 1の場合は1が勝つこともある
			if(orient2 > 0 && getOrient(a,b,d) > 0) return 1;
			// B, C and D are not collinear here. With orient1 positive, 1 needs both (b, c, d) and
			// (a, b, d) positive; with it negative, either one suffices. No branch here returns 0.
			return -1;
		} else if(orient1 < 0) {
			// -1の場合は-1が勝つこともある
			if(orient2 > 0 || getOrient(a, b, d) > 0) return 1;
			return -1;
		} else {
			// 0の場合は引き分けの場合がある
			float adOrient = getOrient(a, b, d);
			// A, B and C collinear: a positive orientation of D against AB gives 1; otherwise C on
			// A's side of B gives 1.
			if(adOrient > 0) return 1;
			if(testInterior(a, b, c)) return 1;
			return -1;
		}
	}
} 
