using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Manages the state and simplifies XY motion.
    /// Creating one of these takes far less memory than a vector2 and you don't have to worry about a bunch of deadzone comparisons constantly.
    /// </summary>
    public struct MotionAxes
    {
        // Directional flag bits
        private const byte XNEG = 1, XPOS = 2, YNEG = 4, YPOS = 8; //binary 1, 10, 100, 1000, 0000-1111 possible options


        /// <summary>
        /// Array for determining axes input from the given bits.
        /// </summary>
        static readonly Vector2Int[] mapping;

        static MotionAxes() //runs before any other stuff
        {
            mapping = new Vector2Int[1 << 4]; // 2^4 = 16 possible flag combinations
            for (int data = 0; data < 16; data++)
            {
                // If both bits of one axis are set, the positive direction wins: 0b0011 maps to X
                // = 1.
                int X = ((data & XPOS) != 0 ? 1 : ((data & XNEG) != 0 ? -1 : 0));
                int Y = ((data & YPOS) != 0 ? 1 : ((data & YNEG) != 0 ? -1 : 0));
                mapping[data] = new Vector2Int(X, Y);
            }
        }

        /// <summary>
        /// raw must be 0-15, because V uses it directly as an index into the 16-entry mapping.
        /// </summary>
        public MotionAxes(byte raw)
        {
            data = raw;
        }

        /// <summary>
        /// Only the sign of each argument counts: (5, -2) sets XPOS|YNEG = 0b0110, so V is (1, -1).
        /// The defaults give no input.
        /// </summary>
        public MotionAxes(int x = 0, int y = 0)
        {
            data =  (byte)(
                    (x > 0 ? XPOS : (x < 0 ? XNEG : 0)) |
                    (y > 0 ? YPOS : (y < 0 ? YNEG : 0))
                );
        }

        /// <summary>
        /// X axis input
        /// </summary>
        public int X
        {
            get
            {
                return V.x;
            }
            set
            {
                // 1100 keeps the Y bits
                // 0011 keeps the X bits
                data = (byte)((data & 0b1100) | (value > 0 ? XPOS : (value < 0 ? XNEG : 0)));
            }
        }

        /// <summary>
        /// Y axis input
        /// </summary>
        public int Y
        {
            get
            {
                return V.y;
            }
            set
            {
                data = (byte)((data & 0b0011) | (value > 0 ? YPOS : (value < 0 ? YNEG : 0)));
            }
        }

        /// <summary>
        /// Returns the number that when multiplied by transforms will result in the correct pointing direction
        /// </summary>
        public Vector2Int V
        {
            get
            {
                return mapping[data];
            }
        }

        /// <summary>
        /// Sets the axes' input values
        /// </summary>
        /// <param name="x">x axis input</param>
        /// <param name="y">y axis input</param>
        public void Set(float x, float y)
        {
            // Values within ±0.1 count as no input, so 0.05 gives 0 and 0.3 gives +1 on that axis.
            data = (byte)(
                    (x > 0.1f ? XPOS : (x < -0.1f ? XNEG : 0)) |
                    (y > 0.1f ? YPOS : (y < -0.1f ? YNEG : 0))
                );
        }

        /// <summary>
        /// Raw byte data
        /// </summary>
        public byte Raw
        {
            get
            {
                return data;
            }
            set
            {
                // Masked to the low 4 bits so that V's index stays within 0-15.
                data = (byte)(value & 0xF);
            }
        }

        public bool Left
        {
            get
            {
                return (data & XNEG) != 0;
            }
        }

        public bool Right
        {
            get
            {
                return (data & XPOS) != 0;
            }
        }

        public bool Down
        {
            get
            {
                return (data & YNEG) != 0;
            }
        }

        public bool Up
        {
            get
            {
                return (data & YPOS) != 0;
            }
        }

        /// <summary>
        /// True when any X bit is set, regardless of Y.
        /// </summary>
        public bool Walk
        {
            get
            {
                return (data & (XPOS | XNEG)) != 0;
            }
        }

        public Dir FaceDir
        {
            get
            {
                // Faces right unless the XNEG bit is set, including when there is no input.
                if (Left) return Dir.Left;
                return Dir.Right;
            }
        }

        /// <summary>
        /// Data held in 4 bits: 0001 is -x (left), 0010 is +x (right), 0100 is -y (down), 1000 is +y (up)
        /// Example: MoveRight + MoveUp: 0010 | 1000 = 1010
        /// </summary>
        private byte data;
    }
}
