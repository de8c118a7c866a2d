/*
 * Cardio Reaction type adding nothing to the core Reaction beyond its constructors.
 */
namespace TorreNia.LanveMex.methods.physio.cardio.test
{
	public class Reaction : TorreNia.LanveMex.methods.core.test.Reaction
	{
		public Reaction()
		{
		}
			
		public Reaction( Reaction src )
			: base ( src )
		{
		}
	}
}
