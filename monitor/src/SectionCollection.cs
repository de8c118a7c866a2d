/*
 * Keeps an ordered list of sections that split a 0–100 range by percentage, each with a size and
 * lower and upper bounds. Insert shrinks the existing sections to make room for a new one, Remove
 * grows the survivors to fill the gap, InflateSection grows one section at the cost of those on
 * one side of it, and Reset splits the range evenly. Bounds are derived by walking the list and
 * adding up sizes. Only the nested Section type is handled: another ISection fails its cast with
 * InvalidCastException.
 */
using System;
using System.Collections;
using System.Drawing;

namespace TorreNia.LanveMex.monitor
{
    public class SectionCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Size and bounds are stored separately, and only the collection's methods keep them
        /// consistent. A negative Size is not rejected.
        /// </summary>
        private class Section : ISection
        {
            private double m_dLowerBound = 0;
            private double m_dUpperBound = 0;
            private double m_Size = 0;
            private string m_Text = String.Empty;
            private Color m_Color = Color.Gray;
            public Object Tag = null;

            public Section()
            {
            }

            public Section(string strText, Color color, object tag)
            {
                // The zero size is a placeholder until Insert assigns the real share.
                Size = 0;
                m_Text = strText;
                SectionColor = color;
                Tag = tag;
            }

            public double GetLowerBound()
            {
                return m_dLowerBound;
            }
            public double GetUpperBound()
            {
                return m_dUpperBound;
            }
            /// <summary>
            /// An inverted pair is silently ignored. For example, SetBounds(50, 40) leaves the old
            /// bounds in place.
            /// </summary>
            public void SetBounds(double dLower, double dUpper)
            {
                if (dUpper < dLower)
                    return;
                m_dLowerBound = dLower;
                m_dUpperBound = dUpper;
            }
            public double Size
            {
                get
                {
                    return m_Size;
                }
                set
                {
                    // Values above 100 are silently dropped, so setting 120 keeps the previous
                    // size.
                    if (value > 100)
                        return;
                    m_Size = value;
                }
            }
            public double GetSize()
            {
                return Size;
            }
            public string Text
            {
                get
                {
                    return m_Text;
                }
                set
                {
                    m_Text = value;
                }
            }
            public string GetText()
            {
                return Text;
            }
            public void SetText(string strText)
            {
                Text = strText;
            }
            public Color SectionColor
            {
                get
                {
                    return m_Color;
                }
                set
                {
                    m_Color = value;
                }
            }
            public Color GetColor()
            {
                return SectionColor;
            }
            public void SetColor(Color color)
            {
                SectionColor = color;
            }
            public Object GetTag()
            {
                return Tag;
            }
            /// <summary>
            /// Orders sections by lower bound. An argument that is not an ISection makes the cast
            /// throw.
            /// </summary>
            public int CompareTo(object obj)
            {
                return m_dLowerBound.CompareTo(((ISection)obj).GetLowerBound());
            }
        }

        public SectionCollection()
            : base()
        {
        }

        /// <summary>
        /// Section is private, so this factory is the only way outside code can make a section that
        /// Insert will accept.
        /// </summary>
        public static ISection CreateSection(string strText, Color color, object tag)
        {
            return new Section(strText, color, tag);
        }

        /// <summary>
        /// The getter returns null instead of throwing when the index is out of range. The setter
        /// inserts rather than replaces, so an assignment adds a section and rescales the rest.
        /// </summary>
        public ISection this[int index]
        {
            get
            {
                if (index >= List.Count || index < 0)
                    return null;
                return (ISection)List[index];
            }
            set
            {
                Insert(index, value);
            }
        }

        public int IndexOf(ISection section)
        {
            return List.IndexOf(section);
        }

        public void Add(ISection NewSection)
        {
            Insert(List.Count, NewSection);
        }

        /// <summary>
        /// If the old sizes sum to 100, each one shrinks by a factor of (n−1)/n and the new section
        /// gets 100/n, so the total stays 100. For example, inserting into 50/50 gives
        /// 33.33/33.33/33.33. A null section is ignored.
        /// </summary>
        public void Insert(int index, ISection NewSection)
        {
            if (NewSection == null)
                return;
            // The cast runs before List.Insert, so a foreign ISection throws while the list is
            // still unchanged.
            Section section = (Section)NewSection;

            List.Insert(index, NewSection);
            if (List.Count > 1)
            {
                double dLower = 0;
                int count = 0;
                foreach (Section si in List)
                {
                    count++;
                    if (si != NewSection)
                    {
                        si.Size -= si.Size / List.Count;
                    }
                    else
                    {
                        si.Size = (100.0 / List.Count);
                    }
                    // The last section's upper bound is pinned to 100 to absorb floating-point
                    // drift in the running sum.
                    if (count != List.Count)
                        si.SetBounds(dLower, dLower + si.Size);
                    else
                        si.SetBounds(dLower, 100);
                    dLower += si.Size;
                }
            }
            else
            {
                // A lone section covers the whole range.
                section.Size = 100;
                section.SetBounds(0, 100);
            }
        }

        public void Remove(ISection OldSection)
        {
            // Null, an empty list or a section not in the list all return without changing
            // anything.
            if (OldSection == null || List.Count == 0 || !List.Contains(OldSection))
                return;
            Section asection = (Section)OldSection;
            double dLower = 0;
            foreach (Section si in List)
            {
                // Survivors grow in proportion to fill the gap: removing 25 from 25/25/50 turns 50
                // into 50 + 50*25/75 = 66.67. The removed section is skipped,
                // and a section of size 100 divides by zero.
                if (si == asection)
                    continue;
                si.Size += (si.Size * asection.Size) / (100 - asection.Size);
                si.SetBounds(dLower, dLower + si.Size);
                dLower += si.Size;
            }
            List.Remove(OldSection);
        }

        /// <summary>
        /// Example: with 25/25/50, inflating index 0 by 10 toward the upper bound gives it 35. The
        /// following sections share the loss in proportion, becoming 25−25·10/75 = 21.67 and
        /// 50−50·10/75 = 43.33, so the total stays 100. An increment larger than the sizes on that
        /// side is rejected and the old size and bounds are restored. An increment equal to them is
        /// allowed and shrinks those sections to zero.
        /// </summary>
        public void InflateSection(ISection CurrentSection, double dIncrement, bool bToUpperBound)
        {
            int index = IndexOf(CurrentSection);
            if (index < 0)
                return;
            Section section = (Section)CurrentSection;
            // Size grows before the check below; a rejected increment restores it.
            double dOldSize = section.Size;
            double dOldLower = section.GetLowerBound();
            double dOldUpper = section.GetUpperBound();
            // When the sizes sum to 100, an increment that would push Size past 100 (a change the
            // setter drops) is larger than the sizes on either side, so the check below rejects
            // it.
            section.Size += dIncrement;

            if (bToUpperBound)
            {
                double followingSizes = 0;
                section.SetBounds(section.GetLowerBound(), section.GetLowerBound() + section.Size);
                for (int i = index + 1; i < this.List.Count; i++)
                {
                    followingSizes += ((Section)List[i]).Size;
                }
                if (dIncrement > followingSizes)
                {
                    section.Size = dOldSize;
                    section.SetBounds(dOldLower, dOldUpper);
                    return;
                }
                double dLower = section.GetUpperBound() + 1.0;
                for (int i = index + 1; i < this.List.Count; i++)
                {
                    Section temp = (Section)List[i];
                    //thickness ~ thickness / sum(thickness)
                    temp.Size -= temp.Size * dIncrement / followingSizes;
                    //sect.bounds:
                    //new lower = prev upper + 1
                    //new upper = new lower + thickness
                    temp.SetBounds(dLower, dLower + temp.Size);
                    dLower += temp.Size;
                }
            }
            else
            {
                double precedingSizes = 0;
                // Growing downward keeps the upper bound and moves the lower bound down by the new
                // size.
                section.SetBounds(section.GetUpperBound() - section.Size, section.GetUpperBound());
                for (int i = index - 1; i >= 0; i--)
                {
                    precedingSizes += ((Section)List[i]).Size;
                }
                if (dIncrement > precedingSizes)
                {
                    section.Size = dOldSize;
                    section.SetBounds(dOldLower, dOldUpper);
                    return;
                }
                // Sections before this one are packed downward from just below the new lower
                // bound, walking backward through the list.
                double dUpper = section.GetLowerBound() - 1.0;
                for (int i = index - 1; i >= 0; i--)
                {
                    Section temp = (Section)List[i];
                    //thickness ~ thickness / sum(thickness)
                    temp.Size -= temp.Size * dIncrement / precedingSizes;
                    //sect.bounds:
                    //new upper = prev lower - 1
                    //new lower = new upper - thickness
                    temp.SetBounds(dUpper - temp.Size, dUpper);
                    dUpper -= temp.Size;
                }
            }
        }

        /// <summary>
        /// Gives each section 100/n. For example, three sections get 33.33 each with lower bounds
        /// 0, 33.33 and 66.67. An empty list skips the loop, so there is no division by zero.
        /// </summary>
        public void Reset()
        {
            double dLower = 0;
            foreach (Section si in List)
            {
                si.Size = 100.0 / List.Count;
                si.SetBounds(dLower, dLower + si.Size);
                dLower += 100.0 / List.Count;
            }
        }
    }
}
