using System.Runtime.CompilerServices;

namespace GarleVik.Container
{
    /// <summary>
    /// Fixed-size ring of samples with a running sum, so the average is read in constant time.
    /// </summary>
    public class CircularBuffer
    {
        private long[] _samples;
        private long _size;
        private long _currentIndex;
        private long _sum;

        public CircularBuffer(int size)
        {
            _size = size;
            _currentIndex = 0;
            _samples = new long[size];
            _sum = 0;
        }

        public long Value
        {
            // Divides by the capacity, not by the number of samples added, so empty slots count as
            // zero: two samples of 10 and 20 in a size-4 buffer give 7.
            get { return _sum / _size; }
        }

        public long Size
        {
            get { return _size; }
        }
        
        public void AddSample(int sample)
        {
            // The oldest value in this slot is subtracted before it is overwritten, which keeps
            // _sum equal to the total of the array.
            _sum -= _samples[_currentIndex];
            _sum += sample;
            _samples[_currentIndex] = sample;
            IncrementCurrentIndex();
        }

        public void Resize(long? size)
        {
            if (size > _size)
            {
                Extend(size);
                return;
            }

            if (size < _size)
            {
                Shrink((int) size);
                return;
            }

            return;
        }

        public override string ToString()
        {
            var values = string.Join(",", _samples);
            return $"Avg={Value}, Values=[{values}]";
        }

        /// <summary>
        /// Keeps the newest size samples by walking backwards from the write position, placing them
        /// oldest to newest in the new array; writing then resumes at the oldest slot.
        /// </summary>
        private void Shrink(long size)
        {
            var newArray = new long[size];
            for (long i = size; i != 0; i--)
            {
                DecrementCurrentIndex();
                var value = _samples[_currentIndex];
                newArray[i - 1] = value;
            }

            _size = size;
            _currentIndex = 0;
            _samples = newArray;
            // The sum has to be recomputed because the dropped samples are no longer in the array.
            UpdateSum();
        }

        /// <summary>
        /// Copies the old slots unchanged and leaves the new slots as zeros, which still add
        /// nothing to the sum.
        /// </summary>
        private void Extend(long? size)
        {
            var newArray = new long[(int) size];
            for (var i = 0; i < _size; i++)
            {
                newArray[i] = _samples[i];
            }

            // An index of zero means the next write would wrap, so it is moved to the first new
            // slot instead.
            if (_currentIndex == 0)
            {
                _currentIndex = _size;
            }

            _size = (int) size;
            _samples = newArray;
        }

        private void UpdateSum()
        {
            _sum = 0;
            foreach (var sample in _samples)
            {
                _sum += sample;
            }
        }

        private void IncrementCurrentIndex()
        {
            if (_currentIndex + 1 == _size)
            {
                _currentIndex = 0;
                return;
            }
            _currentIndex += 1;
        }
        
        private void DecrementCurrentIndex()
        {
            if (_currentIndex == 0) 
            {
                _currentIndex = _size -1;
                return;
            }
            _currentIndex -=1;
        }
        
    }
}
