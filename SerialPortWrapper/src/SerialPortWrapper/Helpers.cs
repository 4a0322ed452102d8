/*
 * Searches and compares byte arrays, either whole or as offset-and-length windows. The public
 * IndexOf overloads accept plain arrays, ArraySegments or explicit ranges, check their arguments
 * and funnel into one of two private scans, one for a single byte and one for a byte sequence. The
 * sequence scan is built on UnsafeEquals, which does no bounds checks of its own. Equals validates
 * two ranges and then uses the same comparison, while CompareSequence tests for a pattern at a
 * given position. Found positions are indexes into the whole array, not into the searched window.
 */
using System;

namespace SerialPortWrapper
{
    public static class Helpers
    {
        /// <summary>
        /// Returns false rather than throwing when compareWith would run past the end of source: a
        /// 5-byte source, a 3-byte pattern and start 3 need 6 bytes, so the result is false.
        /// </summary>
        public static bool CompareSequence(byte[] source, byte[] compareWith, int sourceStartPosition)
        {
            if (source.Length < compareWith.Length + sourceStartPosition)
                return false;

            for (int i = 0; i < compareWith.Length; i++)
            {
                if (source[sourceStartPosition + i] != compareWith[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The segment's own Offset and Count are used without further range checks.
        /// </summary>
        public static int IndexOf(ArraySegment<byte> buffer, byte value)
        {
            if (buffer.Array == null)
            {
                throw new ArgumentNullException("buffer");
            }
            return IndexOfImpl(buffer.Array, buffer.Offset, buffer.Count, value);
        }

        public static int IndexOf(byte[] buffer, byte value)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            return IndexOfImpl(buffer, 0, buffer.Length, value);
        }

        /// <summary>
        /// The offset must point inside the array, so an empty array throws even with a length of
        /// 0. A length of 0 is allowed and gives -1.
        /// </summary>
        public static int IndexOf(byte[] buffer, int bufferOffset, int bufferLength, byte value)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (bufferOffset < 0 || buffer.Length <= bufferOffset)
            {
                throw new ArgumentOutOfRangeException("bufferOffset");
            }
            if (bufferLength < 0 || buffer.Length < (bufferOffset + bufferLength))
            {
                throw new ArgumentOutOfRangeException("bufferLength");
            }
            return IndexOfImpl(buffer, bufferOffset, bufferLength, value);
        }

        /// <summary>
        /// Both segments go to the six-argument overload below, which also checks their offsets and
        /// counts.
        /// </summary>
        public static int IndexOf(ArraySegment<byte> buffer, ArraySegment<byte> expression)
        {
            if (buffer.Array == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (expression.Array == null)
            {
                throw new ArgumentNullException("expression");
            }
            return IndexOf(buffer.Array, buffer.Offset, buffer.Count, expression.Array, expression.Offset, expression.Count);
        }

        public static int IndexOf(byte[] buffer, int bufferOffset, int bufferLength, ArraySegment<byte> expression)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (bufferOffset < 0 || buffer.Length <= bufferOffset)
            {
                throw new ArgumentOutOfRangeException("bufferOffset");
            }
            if (bufferLength < 0 || buffer.Length < (bufferOffset + bufferLength))
            {
                throw new ArgumentOutOfRangeException("bufferLength");
            }
            if (expression.Array == null)
            {
                throw new ArgumentNullException("expression");
            }
            return IndexOf(buffer, bufferOffset, bufferLength, expression.Array, expression.Offset, expression.Count);
        }

        public static int IndexOf(ArraySegment<byte> buffer, byte[] expression, int expressionOffset, int expressionLength)
        {
            if (buffer.Array == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            if (expressionOffset < 0 || expression.Length <= expressionOffset)
            {
                throw new ArgumentOutOfRangeException("expressionOffset");
            }
            if (expressionLength < 0 || expression.Length < (expressionOffset + expressionLength))
            {
                throw new ArgumentOutOfRangeException("expressionLength");
            }
            return IndexOf(buffer.Array, buffer.Offset, buffer.Count, expression, expressionOffset, expressionLength);
        }

        /// <summary>
        /// Both arrays are searched whole, so no range checks apply: an empty expression matches at
        /// 0, and an expression longer than the buffer gives -1 at once.
        /// </summary>
        public static int IndexOf(byte[] buffer, byte[] expression)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            return IndexOfImpl(buffer, 0, buffer.Length, expression, 0, expression.Length);
        }

        /// <summary>
        /// The expression offset must lie inside expression, so an empty expression throws here
        /// even when its length is 0.
        /// </summary>
        public static int IndexOf(byte[] buffer, byte[] expression, int expressionOffset, int expressionLength)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            if (expressionOffset < 0 || expression.Length <= expressionOffset)
            {
                throw new ArgumentOutOfRangeException("expressionOffset");
            }
            if (expressionLength < 0 || expression.Length < (expressionOffset + expressionLength))
            {
                throw new ArgumentOutOfRangeException("expressionLength");
            }
            return IndexOfImpl(buffer, 0, buffer.Length, expression, expressionOffset, expressionLength);
        }

        public static int IndexOf(byte[] buffer, int bufferOffset, int bufferLength, byte[] expression)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (bufferOffset < 0 || buffer.Length <= bufferOffset)
            {
                throw new ArgumentOutOfRangeException("bufferOffset");
            }
            if (bufferLength < 0 || buffer.Length < (bufferOffset + bufferLength))
            {
                throw new ArgumentOutOfRangeException("bufferLength");
            }
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            return IndexOfImpl(buffer, bufferOffset, bufferLength, expression, 0, expression.Length);
        }

        public static int IndexOf(byte[] buffer, int bufferOffset, int bufferLength, byte[] expression, int expressionOffset, int expressionLength)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (bufferOffset < 0 || buffer.Length <= bufferOffset)
            {
                throw new ArgumentOutOfRangeException("bufferOffset");
            }
            if (bufferLength < 0 || buffer.Length < (bufferOffset + bufferLength))
            {
                throw new ArgumentOutOfRangeException("bufferLength");
            }
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            if (expressionOffset < 0 || expression.Length <= expressionOffset)
            {
                throw new ArgumentOutOfRangeException("expressionOffset");
            }
            if (expressionLength < 0 || expression.Length < (expressionOffset + expressionLength))
            {
                throw new ArgumentOutOfRangeException("expressionLength");
            }
            return IndexOfImpl(buffer, bufferOffset, bufferLength, expression, expressionOffset, expressionLength);
        }

        /// <summary>
        /// A sliding scan that tries each start i from bufferOffset up to the last position where
        /// the whole expression still fits, and returns the first match. For buffer {1,2,3,2,3} and
        /// expression {2,3}, it tries i = 0, matches at i = 1 and returns 1. This method does not
        /// check bounds; that is left to its callers.
        /// </summary>
        private static int IndexOfImpl(byte[] buffer, int bufferOffset, int bufferLength, byte[] expression, int expressionOffset, int expressionLength)
        {
            // A window shorter than the expression cannot hold a match.
            if (bufferLength < expressionLength)
            {
                return -1;
            }
            int bufferEndOffset = bufferOffset + bufferLength;
            {
                for (int i = bufferOffset; (i + expressionLength) <= bufferEndOffset; ++i)
                {
                    if (UnsafeEquals(buffer, i, expression, expressionOffset, expressionLength))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Scans from bufferOffset through bufferOffset + bufferLength - 1 and returns the absolute
        /// index of the first equal byte, or -1.
        /// </summary>
        private static int IndexOfImpl(byte[] buffer, int bufferOffset, int bufferLength, byte value)
        {
            int indexOf = bufferOffset;
            for (var bufferEndOffset = (bufferOffset + bufferLength) - 1; indexOf <= bufferEndOffset; indexOf++)
            {
                if (buffer[indexOf] == value)
                {
                    return indexOf;
                }
            }
            return -1;
        }

        /// <summary>
        /// Both ranges are validated before anything is compared, with each offset required to lie
        /// inside its array. Ranges of different lengths are reported as unequal without comparing
        /// any bytes.
        /// </summary>
        public static bool Equals(byte[] array1, int offset1, int count1, byte[] array2, int offset2, int count2)
        {
            if (array1 == null)
            {
                throw new ArgumentNullException("array1");
            }
            if (offset1 < 0 || array1.Length <= offset1)
            {
                throw new ArgumentOutOfRangeException("offset1");
            }
            if (count1 < 0 || array1.Length < (offset1 + count1))
            {
                throw new ArgumentOutOfRangeException("count1");
            }
            if (array2 == null)
            {
                throw new ArgumentNullException("array2");
            }
            if (offset2 < 0 || array2.Length <= offset2)
            {
                throw new ArgumentOutOfRangeException("offset2");
            }
            if (count2 < 0 || array2.Length < (offset2 + count2))
            {
                throw new ArgumentOutOfRangeException("count2");
            }
            if (count1 != count2)
            {
                return false;
            }

            return UnsafeEquals(array1, offset1, array2, offset2, count1);
        }

        /// <summary>
        /// Walks both ranges in step without checking bounds, so callers must make sure both hold
        /// length bytes; a length of 0 compares as equal.
        /// </summary>
        private static bool UnsafeEquals(byte[] array1, int offset1, byte[] array2, int offset2, int length)
        {
            for (var i = 0; i < length; i++)
            {
                if (array1[offset1++] != array2[offset2++])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
