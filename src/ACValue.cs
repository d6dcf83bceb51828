/*
 * Turns a double into a short display string: it takes the number's base-10 exponent, picks a band
 * of three exponents, divides by that power of ten and adds a suffix. The suffixes are K, M, B and
 * T, then doubled letters AA through ZZ, and an E+ exponent beyond that. The result is cut to at
 * most two decimals and is never rounded. During formatting the calling thread runs under the
 * invariant culture, so the decimal mark is always '.'. The caller's culture is put back before
 * returning.
 */
using UnityEngine;
using System;

public class ACValue {
	/// <summary>
	/// Set by the constructor. The getter checks this flag rather than _instance, so once any
	/// ACValue has been constructed the getter never builds another one.
	/// </summary>
	private static bool _instantiated;
	/// <summary>
	/// Each construction overwrites the shared _instance, so the property returns the object built
	/// most recently.
	/// </summary>
	public ACValue() {
		_instance = this;
		_instantiated = true;
	}
	
	/// <summary>
	/// This field is public and writable. Code outside the class can replace the shared object
	/// without touching _instantiated.
	/// </summary>
	public static ACValue _instance=null;
	
	/// <summary>
	/// Builds the first instance on demand. AFBuyItem reaches SetString through this property.
	/// </summary>
	public static ACValue instance {
		get {
			if (!_instantiated) {
				_instance = new ACValue();
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Example: 1234567 gives exponent 6, so it falls in the M band. The cut value is 1.234567,
	/// which formats as '1.2345670000' and is cut after two decimals to '1.23M'. Values under 1000
	/// go to the final branch and lose their fraction, so 999.9 becomes '999'.
	/// </summary>
	public string SetString(double i_Value) {
		string l_Value = string.Empty;
		int l_NumberValue = 0;
		double l_CutValue = 0;
		// The current culture is saved so it can be restored at the end. The method changes the
		// culture of the calling thread, not just a local formatter.
		System.Globalization.CultureInfo l_Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
		
		//the cuts below look for the "." of invariant numbers
		System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		// The cast truncates toward zero, so 1000 gives 3 and 999.9 gives 2. Inputs between 0 and
		// 1 also give 0 and use the plain branch, so 0.5 becomes '0'.
		l_NumberValue = (int)Math.Log10(i_Value);
		
		//[K : pow 10,3]
		if (l_NumberValue >= 3 && l_NumberValue < 6) {
			// K band, exponents 3 to 5. Dividing by 1000 puts the cut value in the range 1 up to
			// but not including 1000, so 45600 becomes 45.6.
			l_CutValue = i_Value / System.Math.Pow(10, 3);
			
			// Ten fixed decimals guarantee a '.' with ten digits after it. The Substring below,
			// which keeps two of those digits, therefore never runs past the end.
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			// The unpadded value decides whether decimals are shown. 45.6 contains a '.', so the
			// padded '45.6000000000' is cut to '45.60K'. An exact 5000 gives 5, whose text has no
			// '.', so the result is '5K'.
			if (l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "K";
			} else {
				l_Value = l_CutValue + "K";
			}
		}
		//[M : pow 10,6]
		else if (l_NumberValue >= 6 && l_NumberValue < 9) {
			// M band, exponents 6 to 8. The steps match the K band with a divisor of 10^6, but the
			// quotient passes through float before being stored. 2500000 becomes 2.5 and then
			// '2.50M'.
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 6));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "M";
			} else {
				l_Value = l_CutValue + "M";
			}
		}
		//[B : pow 10,9]
		else if (l_NumberValue >= 9 && l_NumberValue < 12) {
			// B band, exponents 9 to 11. 3,000,000,000 divides to exactly 3, so the no-fraction
			// branch returns '3B'.
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 9));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "B";
			} else {
				l_Value = l_CutValue + "B";
			}
		}
		//[T : pow 10,12]
		else if (l_NumberValue >= 12 && l_NumberValue < 15) {
			// T band, exponents 12 to 14. 4.56e13 divides to 45.6 and becomes '45.60T'.
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 12));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "T";
			} else {
				l_Value = l_CutValue + "T";
			}
		}
		else if (l_NumberValue >= 15 && l_NumberValue < 18) {
			// From exponent 15 up, each band of three exponents uses a doubled letter, AA for
			// 10^15 through ZZ for 10^90. The truncation rules are the same, so 2.75e16 becomes
			// 27.5 and then '27.50AA'.
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 15));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "AA";
			} else {
				l_Value = l_CutValue + "AA";
			}
		}
		else if (l_NumberValue >= 18 && l_NumberValue < 21) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 18));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "BB";
			} else {
				l_Value = l_CutValue + "BB";
			}
		}
		else if (l_NumberValue >= 21 && l_NumberValue < 24) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 21));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "CC";
			} else {
				l_Value = l_CutValue + "CC";
			}
		}
		else if (l_NumberValue >= 24 && l_NumberValue < 27) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 24));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "DD";
			} else {
				l_Value = l_CutValue + "DD";
			}
		}
		else if (l_NumberValue >= 27 && l_NumberValue < 30) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 27));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "EE";
			} else {
				l_Value = l_CutValue + "EE";
			}
		}
		else if (l_NumberValue >= 30 && l_NumberValue < 33) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 30));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "FF";
			} else {
				l_Value = l_CutValue + "FF";
			}
		}
		else if (l_NumberValue >= 33 && l_NumberValue < 36) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 33));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "GG";
			} else {
				l_Value = l_CutValue + "GG";
			}
		}
		else if (l_NumberValue >= 36 && l_NumberValue < 39) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 36));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "HH";
			} else {
				l_Value = l_CutValue + "HH";
			}
		}
		else if (l_NumberValue >= 39 && l_NumberValue < 42) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 39));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "II";
			} else {
				l_Value = l_CutValue + "II";
			}
		}
		else if (l_NumberValue >= 42 && l_NumberValue < 45) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 42));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "JJ";
			} else {
				l_Value = l_CutValue + "JJ";
			}
		}
		else if (l_NumberValue >= 45 && l_NumberValue < 48) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 45));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "KK";
			} else {
				l_Value = l_CutValue + "KK";
			}
		}
		else if (l_NumberValue >= 48 && l_NumberValue < 51) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 48));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "LL";
			} else {
				l_Value = l_CutValue + "LL";
			}
		}
		else if (l_NumberValue >= 51 && l_NumberValue < 54) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 51));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "MM";
			} else {
				l_Value = l_CutValue + "MM";
			}
		}
		else if (l_NumberValue >= 54 && l_NumberValue < 57) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 54));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "NN";
			} else {
				l_Value = l_CutValue + "NN";
			}
		}
		else if (l_NumberValue >= 57 && l_NumberValue < 60) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 57));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "OO";
			} else {
				l_Value = l_CutValue + "OO";
			}
		}
		else if (l_NumberValue >= 60 && l_NumberValue < 63) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 60));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "PP";
			} else {
				l_Value = l_CutValue + "PP";
			}
		}
		else if (l_NumberValue >= 63 && l_NumberValue < 66) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 63));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "QQ";
			} else {
				l_Value = l_CutValue + "QQ";
			}
		}
		else if (l_NumberValue >= 66 && l_NumberValue < 69) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 66));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "RR";
			} else {
				l_Value = l_CutValue + "RR";
			}
		}
		else if (l_NumberValue >= 69 && l_NumberValue < 72) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 69));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "SS";
			} else {
				l_Value = l_CutValue + "SS";
			}
		}
		else if (l_NumberValue >= 72 && l_NumberValue < 75) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 72));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "TT";
			} else {
				l_Value = l_CutValue + "TT";
			}
		}
		else if (l_NumberValue >= 75 && l_NumberValue < 78) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 75));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "UU";
			} else {
				l_Value = l_CutValue + "UU";
			}
		}
		else if (l_NumberValue >= 78 && l_NumberValue < 81) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 78));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "VV";
			} else {
				l_Value = l_CutValue + "VV";
			}
		}
		else if (l_NumberValue >= 81 && l_NumberValue < 84) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 81));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "WW";
			} else {
				l_Value = l_CutValue + "WW";
			}
		}
		else if (l_NumberValue >= 84 && l_NumberValue < 87) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 84));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "XX";
			} else {
				l_Value = l_CutValue + "XX";
			}
		}
		else if (l_NumberValue >= 87 && l_NumberValue < 90) {
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 87));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "YY";
			} else {
				l_Value = l_CutValue + "YY";
			}
		}
		else if (l_NumberValue >= 90 && l_NumberValue < 93) {
			// Last lettered band, covering exponents 90 to 92. Anything larger falls to the
			// exponent branch below.
			l_CutValue = (float)(i_Value / System.Math.Pow(10, 90));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "ZZ";
			} else {
				l_Value = l_CutValue + "ZZ";
			}
		}
		else if (l_NumberValue >= 93) {
			// Past the lettered bands the divisor is 10 raised to the full exponent. The cut value
			// then lies between 1 and 10, and the exponent is appended as text: 2.5e95 gives 2.5
			// and then '2.50E+95'.
			l_CutValue = (float)(i_Value / System.Math.Pow(10, l_NumberValue));
			
			l_Value = string.Format("{0:0.0000000000}", l_CutValue);
			
			if(l_CutValue.ToString().IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf(".") + 3) + "E+" + l_NumberValue;
			} else {
				l_Value = l_CutValue + "E+" + l_NumberValue;
			}
		}
		else {
			// Plain branch for exponents up to 2. It formats with ten decimals and then drops
			// everything from the '.' on, truncating the fraction, so 42.7 becomes '42'.
			l_Value = string.Format("{0:0.0000000000}", i_Value);
			
			if(l_Value.IndexOf(".") != -1) {
				l_Value = l_Value.Substring(0, l_Value.IndexOf("."));
			}
		}
		
		// Every branch above falls through to here, so after a normal return the thread no longer
		// runs under the invariant culture.
		System.Threading.Thread.CurrentThread.CurrentCulture = l_Culture;
		return l_Value;
	}
	
	public double SetValue(string i_String) {
		double l_Value = 0;
		
		if (i_String.IndexOf("E+") != -1) {
			
		}
		
		return l_Value;
	}
}
