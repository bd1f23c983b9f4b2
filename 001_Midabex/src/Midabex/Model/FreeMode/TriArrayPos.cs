namespace Midabex.Model.FreeMode
{
    /// <summary>
    /// Posición en una matriz de tres dimensiones de lado size, que se recorre de forma cíclica
    /// (la última dimensión es la que cambia antes)
    /// </summary>
    class TriArrayPos
    {
        private readonly int[] _pos;
        private readonly int _size;

        public TriArrayPos(int size) : this(new int[3], size)
        {
        }

        // Copia la posición: quien la pasa puede seguir usando su array
        public TriArrayPos(int[] pos, int size)
        {
            _pos = (int[])pos.Clone();
            _size = size;
        }

        public void Increment()
        {
            for(int axis=2; axis>=0; axis--)
            {
                _pos[axis] = (_pos[axis]+1) % _size;
                if(_pos[axis]!=0) return;
            }
        }

        public void SetValue(int axis, int value)
        {
            _pos[axis] = value;
        }

        public static explicit operator int[](TriArrayPos position)
        {
            return position._pos;
        }

        public string ToStringDebug()
        {
            return string.Format("[{0},{1},{2}]", _pos[0], _pos[1], _pos[2]);
        }
    }
}
