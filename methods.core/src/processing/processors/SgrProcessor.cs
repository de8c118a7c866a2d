/*
 * Computes an SgrReaction for each test atom from a physio channel and normalises the six factors
 * across all reactions seen so far. ProcessPhysioData cuts the channel between each stimulus's
 * sync markers, runs the signal analysis from the math library, stores both the raw descriptor and
 * the reaction under the atom, then rescales every stored reaction so that each factor's values
 * add up to one unless they add up to zero. SgrWeights holds one Weight per factor and is the
 * weight type the processor expects in m_weights.
 */
using System.Collections;

using TorreNia.LanveMex.math.psa.sgr;
using TorreNia.LanveMex.monitor;
using TorreNia.LanveMex.methods.core.test;

namespace TorreNia.LanveMex.methods.core.processing.processors
{
    public class SgrWeights : FactorWeights
    {
        /// <summary>
        /// One Weight per reaction factor; the properties below read and write their value fields,
        /// so outside the constructors the Weight objects themselves are not replaced.
        /// </summary>
        private Weight m_L_W = new Weight();
        private Weight m_A_W = new Weight();
		private Weight m_V_W = new Weight();
        private Weight m_S_W = new Weight();
        private Weight m_D_W = new Weight();
        private Weight m_SG_W = new Weight();

        public SgrWeights()
        {
            Default();
        }

        /// <summary>
        /// Builds a new Weight from each of src's weights, so the copy and src do not share Weight
        /// objects; Default is not called here.
        /// </summary>
        public SgrWeights(SgrWeights src)
        {
            m_A_W = new Weight(src.m_A_W);
            m_L_W = new Weight(src.m_L_W);
            m_S_W = new Weight(src.m_S_W);
            m_SG_W= new Weight(src.m_SG_W);
            m_D_W = new Weight(src.m_D_W);
			m_V_W = new Weight(src.m_V_W);
        }

        /// <summary>
        /// Sets all six weights to 1; the parameterless constructor calls this after the field
        /// initialisers have created the Weight objects.
        /// </summary>
        public void Default()
        {
            L_W = 1;
            A_W = 1;
            V_W = 1;
            S_W = 1;
            D_W = 1;
            SG_W= 1;
        }

        public double L_W
        {
            get
            {
                return this.m_L_W.value;
            }
            set
            {
                this.m_L_W.value = value;
            }
        }

        public double A_W
        {
            get
            {
                return this.m_A_W.value;
            }
            set
            {
                this.m_A_W.value = value;
            }
        }

        public double V_W
        {
            get
            {
                return this.m_V_W.value;
            }
            set
            {
                this.m_V_W.value = value;
            }
        }

        public double S_W
        {
            get
            {
                return this.m_S_W.value;
            }
            set
            {
                this.m_S_W.value = value;
            }
        }

        public double D_W
        {
            get
            {
                return this.m_D_W.value;
            }
            set
            {
                this.m_D_W.value = value;
            }
        }


        public double SG_W
        {
            get
            {
                return this.m_SG_W.value;
            }
            set
            {
                this.m_SG_W.value = value;
            }
        }

        /// <summary>
        /// Returns a new array on each call, in the order A, L, S, SG, D, V, which differs from the
        /// order of the properties; code relying on positions must follow this order.
        /// </summary>
        protected override Weight[] GetWeightsArray()
        {
            Weight[] list = new Weight[]
            {
                m_A_W,
                m_L_W,
                m_S_W,
                m_SG_W,
                m_D_W,
                m_V_W
            };

            return list;
        }
    }


    public class SgrProcessor : PhysioProcessor
    {
        /// <summary>
        /// Reaction per atom; entries persist across ProcessPhysioData calls, and an atom processed
        /// again replaces its earlier entry.
        /// </summary>
        private Hashtable m_reactions_hash = new Hashtable();
        // The raw (not normalised) descriptor of each stored reaction, keyed by atom like m_reactions_hash.
        private Hashtable m_descr_hash = new Hashtable();

        public SgrProcessor()
            : base()
        {
        }

        /// <summary>
        /// Can take NULL!
        /// </summary>
        /// <param name="atom"></param>
        /// <returns></returns>
        public SgrReaction getSgrReaction(Atom atom)
        {
            // An atom with no stored reaction gives null, since the Hashtable indexer yields null
            // for a missing key and the cast passes null through.
            return (SgrReaction)m_reactions_hash[atom];
        }

        /// <summary>
        /// Can take NULL!
        /// </summary>
        /// <param name="atom"></param>
        /// <returns></returns>
        public override PhysioReaction GetReaction(IAtom atom)
        {
            // Same lookup as getSgrReaction, returned as the base reaction type.
            return (PhysioReaction)m_reactions_hash[atom];
        }

        public void ProcessPhysioData(Atom[] atoms, PhysioData.ChannelData sgr_data, PhysioData sync_data)
        {
            foreach (Atom a in atoms)
            {
                // Each atom gets a fresh reaction built from the current weights; the cast throws
                // if m_weights is not an SgrWeights.
                SgrReaction reaction = new SgrReaction((SgrWeights)m_weights);

                ProcessSingleReaction(a, sgr_data, sync_data, ref reaction);

                m_reactions_hash[a] = reaction;
            }

			// Reactions kept from an earlier call are refilled with their raw factors, so all stored
			// reactions are normalised together from raw values.
			foreach (DictionaryEntry e in m_descr_hash)
			{
				// The lookup relies on every atom in m_descr_hash also having a reaction, as both
				// are stored for the same atom in the first loop.
				SgrReaction r = (SgrReaction)m_reactions_hash[e.Key];
				FillReactionFromSgrDescriptor(ref r, (SgrDescriptor)e.Value);
			}
			// Normalisation spans all stored reactions, not only the atoms of this call.
			NormalizeAllReactionFactors(m_reactions_hash.Values);
		}

        private void ProcessSingleReaction(Atom atom, PhysioData.ChannelData sgr_data, PhysioData sync_data, ref SgrReaction reaction)
        {
            // The cast assumes every atom's stimulus is a Stimulus and throws otherwise.
            Stimulus stim = (Stimulus)atom.stimulus;

			long marker1 = stim.PhSyncBegin;
			long marker2 = stim.PhSyncEnd;

            // Set pending to point to the exact location of markers
            sync_data.GetChannelTimeForMarker(marker1, sgr_data);
            sync_data.GetChannelTimeForMarker(marker2, sgr_data);

            // Takes the channel samples from marker1 to marker2 in the sync data's time base; this
            // slice is all the analysis sees.
            PhysioData.ChannelData data = sync_data.GetChannelDataFromLeftToRight(sgr_data, marker1, marker2);

            SgrDescriptor descr = TorreNia.LanveMex.math.psa.sgr.SgrProcessor.ProcessSignal(data.GetDataAsFloat(), (float)data.SamplingRate);
            // The raw descriptor is kept so later calls can restore this atom's unnormalised
            // factors before normalising again.
            m_descr_hash[atom] = descr;
            this.FillReactionFromSgrDescriptor(ref reaction, descr);
        }

		private void FillReactionFromSgrDescriptor(ref SgrReaction rReaction, SgrDescriptor rSgrDescr)
		{
            // Overwrites any earlier, possibly normalised, values with the raw ones from the
            // descriptor.
            rReaction.A = rSgrDescr.A; 
            rReaction.D = rSgrDescr.D; 
            rReaction.GS = rSgrDescr.GS;
            rReaction.L = rSgrDescr.L; 
            rReaction.S = rSgrDescr.S; 
            rReaction.V = rSgrDescr.V; 
		}

        /// <summary>
        /// Divides each factor of every reaction by that factor's sum over the whole collection, in
        /// place. Example: A values 2 and 6 give sumA 8, so they become 0.25 and 0.75. An empty
        /// collection leaves nothing to change.
        /// </summary>
        private void NormalizeAllReactionFactors(ICollection reactions)
        {
            double sumA = 0;
            double sumD = 0;
            double sumGS = 0;
            double sumL = 0;
            double sumS = 0;
            double sumV = 0;

            foreach (SgrReaction r in reactions)
            {
                sumA += r.A;
                sumD += r.D;
                sumGS += r.GS;
                sumL += r.L;
                sumS += r.S;
                sumV += r.V;
            }

            // a zero sum is replaced by one to avoid division by zero
            if (sumA == 0) sumA = 1;
            if (sumD == 0) sumD = 1;
            if (sumGS == 0) sumGS = 1;
            if (sumL == 0) sumL = 1;
            if (sumS == 0) sumS = 1;
            if (sumV == 0) sumV = 1;

            foreach (SgrReaction r in reactions)
            {
                r.A /= sumA;
                r.D /= sumD;
                r.GS /= sumGS;
                r.L /= sumL;
                r.S /= sumS;
                r.V /= sumV;
            }
        }
    }
}
