using System;
using System.ComponentModel;
using System.Globalization;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    /// <summary>
    /// Provides a parameterized computation of a cyclic redundancy check (CRC). 
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal class CrcParameters : HashAlgorithmParameters
    {
        int _width;
        long _polynomial;
        long _initialValue;
        long _xorOutput;
        bool _reflected;       

        /// <summary>
        /// Initializes a new instance of the <see cref="CrcParameters"/> class.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="polynomial">The poly.</param>
        /// <param name="initialValue">The init value.</param>
        /// <param name="xorOutput">The final XOR value.</param>
        /// <param name="reflected">if set to <c>true</c>, the register is right shifted; otherwise, the register is left shifted.</param>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal CrcParameters(int width, long polynomial, 
            long initialValue, long xorOutput, bool reflected) 
            : base()
        {
            // Width is set through its property so the range check also applies to values given to
            // the constructor.
            Width = width;
            Polynomial = polynomial;
            InitialValue = initialValue;
            XorOutput = xorOutput;
            Reflected = reflected;
        }        

        /// <summary>
        /// Gets or sets the width of the CRC register expressed in bits. 
        /// </summary>
        /// <value>Width of CRC register in bits.</value>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal int Width
        {
            get
            {
                return _width;
            }
            set
            {
                // Only whole-byte widths from 8 to 64 are accepted, for example 8, 16, 24, 32 or
                // 64; a width of 12 or 72 throws, and since the constructor assigns Width first, a
                // bad width stops construction before any other field is set.
                if ((value % 8 != 0) || (value < 8) || (64 < value))
                    throw new ArgumentOutOfRangeException();

                _width = value;
            }
        }

        /// <summary>
        /// Gets or sets the CRC parameter: polynomial.
        /// </summary>
        /// <value>Reference polynomial of the CRC.</value>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal long Polynomial
        {
            get
            {
                return _polynomial;
            }
            set
            {
                // Polynomial, InitialValue and XorOutput are not checked against Width, so bits
                // above the width are kept as given; with width 8, a value of 0x1FF is stored
                // unchanged.
                _polynomial = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the initial value of the CRC register.
        /// </summary>
        /// <value>The initial value of the CRC register, or zero.</value>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal long InitialValue
        {
            get
            {
                return _initialValue;
            }
            set
            {
                _initialValue = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the CRC parameter: Final Xor Value
        /// </summary>
        /// <value>The databits to bitwise-XOR after the CRC is computed, or zero.</value>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal long XorOutput
        {
            get
            {
                return _xorOutput;
            }
            set
            {
                _xorOutput = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the CRC register is right shifted (reflected) or left shifted.
        /// </summary>
        /// <value><c>true</c> if reflected; otherwise, <c>false</c>.</value>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal bool Reflected
        {
            get
            {
                return _reflected;
            }
            set
            {
                // When true the register shifts right; when false it shifts left, which changes
                // the result for the same polynomial and input.
                _reflected = value;
            }
        }

        /// <summary>
        /// Returns a string that represents this instance of the <see cref="CrcParameters"/> class.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override string ToString()
        {
            // The invariant culture keeps the numbers in the text the same on every machine; the
            // format comes from a resource string and receives six arguments in this order.
            return string.Format(CultureInfo.InvariantCulture, ResourceStrings.GetString(243), 
                GetType().Name, Width, Polynomial, InitialValue, XorOutput, Reflected);
        }
 
        /// <summary>
        /// Gets a set of CRC parameters.
        /// </summary>
        /// <param name="variant">The algorithm.</param>
        /// <returns>The parameters of the algorithm, or <c>null</c> if it is unknown.</returns>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal static CrcParameters FromVariant(HiddenCodes variant)
        {
            // Unknown variants fall through every case, so this stays null and null is returned;
            // callers must check for it rather than expect an exception.
            CrcParameters parameters = null;
            switch (variant)
            {
                case HiddenCodes.Code0:
                    parameters = new CrcParameters(8, 0x7L, 0x0L, 0x0L, false);
                    break;

                case HiddenCodes.Code1:
                    parameters = new CrcParameters(8, 0x0000001dL, 0x000000fdL, 0x00000000L, false);
                    break;

                case HiddenCodes.Code2:
                    parameters = new CrcParameters(8, 0x00000007L, 0x00000000L, 0x00000055L, false);
                    break;

                case HiddenCodes.Code3:
                    parameters = new CrcParameters(8, 0x00000031L, 0x00000000L, 0x00000000L, true);
                    break;

                case HiddenCodes.Code4:
                    parameters = new CrcParameters(8, 0x0000009bL, 0x00000000L, 0x00000000L, true);
                    break;

                // Four variants map to the same 16-bit settings, so an edit here affects each of
                // them.
                case HiddenCodes.Code5:
                case HiddenCodes.Code6:
                case HiddenCodes.Code7:
                case HiddenCodes.Code8:
                    parameters = new CrcParameters(16, 0x00008005L, 0x0L, 0x0L, true);
                    break;

                case HiddenCodes.Code9:
                case HiddenCodes.Code10:
                    parameters = new CrcParameters(16, 0x00001021L, 0x0L, 0x0L, true);
                    break;

                case HiddenCodes.Code11:
                    parameters = new CrcParameters(16, 0x00001021L, 0x0000ffffL, 0x0L, false);
                    break;

                case HiddenCodes.Code12:
                    parameters = new CrcParameters(16, 0x00008005L, 0x0L, 0x0000ffffL, true);
                    break;

                case HiddenCodes.Code13:
                    parameters = new CrcParameters(16, 0x00008005L, 0x0000ffffL, 0x0000ffffL, true);
                    break;

                case HiddenCodes.Code14:
                    parameters = new CrcParameters(16, 0x00001021L, 0x0000ffffL, 0x0000ffffL, true);
                    break;

                case HiddenCodes.Code15:
                case HiddenCodes.Code16:
                    parameters = new CrcParameters(16, 0x00001021L, 0x00000000L, 0x00000000L, false);
                    break;

                case HiddenCodes.Code17:
                    parameters = new CrcParameters(16, 0x00008408L, 0x00000000L, 0x00000000L, true);
                    break;

                case HiddenCodes.Code18:
                case HiddenCodes.Code19:
                    // These presets pass a literal 0 rather than 0L; the int widens implicitly to
                    // long, so the stored value is the same.
                    parameters = new CrcParameters(24, 0x864cfbL, 0xb704ceL, 0, false);
                    break;

                case HiddenCodes.Code20:
                case HiddenCodes.Code21:
                case HiddenCodes.Code22:
                    // Several variants share one parameter set here; they differ only outside this
                    // class, so changing this line changes all three.
                    parameters = new CrcParameters(32, 0x04c11db7L, 0xffffffffL, 0xffffffffL, true);
                    break;

                case HiddenCodes.Code23:
                    parameters = new CrcParameters(32, 0x04c11db7L, 0xffffffffL, 0xffffffffL, false);
                    break;

                case HiddenCodes.Code24:
                    parameters = new CrcParameters(32, 0x1edc6f41L, 0xffffffffL, 0xffffffffL, true);
                    break;

                case HiddenCodes.Code25:
                    parameters = new CrcParameters(32, 0x04c11db7L, 0xffffffffL, 0x00000000L, true);
                    break;

                case HiddenCodes.Code26:
                case HiddenCodes.Code27:
                    parameters = new CrcParameters(32, 0x04c11db7L, 0x00000000L, 0xffffffffL, false);
                    break;

                case HiddenCodes.Code28:
                    parameters = new CrcParameters(32, 0x04c11db7L, 0xffffffffL, 0x00000000L, false);
                    break;

                case HiddenCodes.Code29:
                    // For 64-bit widths the parameters are written as signed decimal literals
                    // because a long cannot hold values above 0x7FFFFFFFFFFFFFFF as a positive hex
                    // literal; the bit pattern is what matters, not the sign.
                    parameters = new CrcParameters(64, 4823603603198064275L, 0L, 0L, false);
                    break;

                case HiddenCodes.Code30:
                    // Passing -1L sets all 64 bits, which is the 64-bit counterpart of 0xffffffff
                    // in the 32-bit presets.
                    parameters = new CrcParameters(64, 4823603603198064275L, -1L, -1L, false);
                    break;

                case HiddenCodes.Code31:
                    parameters = new CrcParameters(64, 0x1bL, 0L, 0L, true);
                    break;

                case HiddenCodes.Code32:
                    parameters = new CrcParameters(64, -5939172356000238167L, 0L, 0L, true);
                    break;
            }

            return parameters;
        }
    }
}
