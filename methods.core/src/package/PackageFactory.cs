namespace TorreNia.LanveMex.methods.core.package
{
   using System;
   using System.Reflection;
   using TorreNia.LanveMex.common.utils;

   /// <summary>
   /// Describes a method group by id, display title, comment and order number.
   /// </summary>
   public interface IMethodPackage : IComparable
   {
      int    order { get; }
      string id    { get; }
      string title { get; }
      string comment {get; }
   }


   public abstract class MethodPackageBase: IMethodPackage, IComparable 
   {
      /// <summary>
      /// These defaults remain after the parameterless constructor or a copy from null: order 0 and
      /// empty strings.
      /// </summary>
      protected int    m_order        = 0;
      protected string m_id           = "";
      protected string m_title        = "";
      protected string m_comment      = "";
      //-------------------------------

      internal MethodPackageBase() { }
      
      /// <summary>
      /// Copies all four fields; a null source leaves the defaults above.
      /// </summary>
      internal MethodPackageBase(IMethodPackage src)
      {
         if (null != src){
            m_order    = src.order;
            m_id       = src.id;
            m_title    = src.title;
            m_comment  = src.comment;
         }
      }
      
      /// <summary>
      /// Title and comment come from resources keyed by the id, e.g. id
      /// "TorreNia.LanveMex.package.physio" reads that key and
      /// "TorreNia.LanveMex.package.physio.comment".
      /// </summary>
      internal MethodPackageBase(string anId, int order)
      {
         m_order   = order;
         m_id      = anId;
         m_title   = LoadString(anId);
         m_comment = LoadString(anId + ".comment");
      }


      /// <summary>
      /// Run-time loading of the appropritate localized string from resource stream
      /// </summary>
      /// <param name="id">resource string identifier</param>
      /// <returns></returns>
      private string LoadString(string id)
      {
         // Strings come from this assembly's resources; ResourceManager.GetString uses the current
         // UI culture and returns null for a missing key.
         System.Resources.ResourceManager rm 
            = ResourceManagerFactory.GetInstance("TorreNia.LanveMex.methods.core.package.MethodPackage", Assembly.GetExecutingAssembly());

         return rm.GetString(id);
      }

      
      #region IMethodPackage Members
      
      /// <summary>
      /// Implemented explicitly, so these members are reachable only through an IMethodPackage
      /// reference.
      /// </summary>
      int IMethodPackage.order
      {
         get { return m_order; }
      }

      string IMethodPackage.id
      {
         get { return m_id; }
      }

      string IMethodPackage.title
      {
         get { return m_title; }
      }

      string IMethodPackage.comment
      {
         get { return m_comment; }
      }
      #endregion

      #region IComparable Members - for sorting by title
      
      /// <summary>
      /// Orders by title, not by order number, using culture-sensitive string comparison; anything
      /// that is not a MethodPackageBase, null included, gives -1.
      /// </summary>
      public int CompareTo(object obj)
      {
         MethodPackageBase pkg = obj as MethodPackageBase;
         if (null == pkg)
            return -1;

         return this.m_title.CompareTo(pkg.m_title);
      }
      
      #endregion

      /// <summary>
      /// Compares the four fields, not the runtime type, so a MethodPackage copy equals the Physio
      /// it was copied from.
      /// </summary>
      public override bool Equals(object obj)
      {
         if (!(obj is MethodPackageBase))
            return false;

         MethodPackageBase other = (MethodPackageBase)obj;
         if (other.m_comment != this.m_comment)
            return false;

         if (other.m_id != this.m_id)
            return false;

         if (other.m_order != this.m_order)
            return false;

         if (other.m_title != this.m_title)
            return false;

         return true;
      }

      public override int GetHashCode()
      {
         return (null == m_id ? 0 : m_id.GetHashCode()) ^ m_order;
      }
   }



    /// <summary>
    /// Micro-Dumb Factory Method
    /// </summary>
    //---------------------------------------------------------------------------
    public class PackageFactory
    {

        /// <summary>
        /// The copy is a plain MethodPackage; a check such as "is Physio" fails on it while Equals
        /// still matches the source.
        /// </summary>
        public static IMethodPackage Copy(IMethodPackage src) { return new MethodPackage(src); }

        /// <summary>
        /// Each property builds a new instance on every access; compare with Equals, not by
        /// reference.
        /// </summary>
        public static IMethodPackage Physio     { get { return new Physio();     } }
      
        public static IMethodPackage Action     { get { return new Action();     } }
      
        public static IMethodPackage Complex    { get { return new Complex();    } }

        public static IMethodPackage Inquirer   { get { return new Inquirer();   } }

        public static IMethodPackage Other      { get { return new Other();      } }

    }

   /// <summary>
   /// predefined physiology package
   /// </summary>
   /// <remarks>
   /// NOTE: id of this package is used in the database. DO NOT CHANGE IT!
   /// </remarks>
   //---------------------------------------------------------------------------
   public class Physio : MethodPackageBase
   {
      public Physio() : base("TorreNia.LanveMex.package.physio", 1000) {}
   }



   /// <summary>
   /// predefined action package
   /// </summary>
   /// <remarks>
   /// NOTE: id of this package is used in the database. DO NOT CHANGE IT!
   /// </remarks>
   //---------------------------------------------------------------------------
   public class Action : MethodPackageBase
   {
      public Action() : base("TorreNia.LanveMex.package.action", 2000) {}
   }



   /// <summary>
   /// predefined phyco package
   /// </summary>
   //---------------------------------------------------------------------------
   public class PsychoNorm : MethodPackageBase
   {
      public PsychoNorm() : base("TorreNia.LanveMex.package.psychonorm", 3000) {}
   }



   /// <summary>
   /// predefined phyco package
   /// </summary>
   //---------------------------------------------------------------------------
   public class PsychoUnnormed : MethodPackageBase
   {
      public PsychoUnnormed() : base("TorreNia.LanveMex.package.psychounnormed", 4000) {}
   }


   /// <summary>
   /// predefined inquirer package
   /// </summary>
   //---------------------------------------------------------------------------
   public class Inquirer : MethodPackageBase
   {
      public Inquirer() : base("TorreNia.LanveMex.package.inquirer", 5000) { }
   }


   /// <summary>
   /// predefined other package
   /// </summary>
   //---------------------------------------------------------------------------
   public class Other : MethodPackageBase
   {
      public Other() : base("TorreNia.LanveMex.package.other", 6000) { }
   }


    /// <summary>
    /// predefined complex methods package
    /// </summary>
    /// <remarks>
    /// NOTE: id of this package is used in the database. DO NOT CHANGE IT!
    /// </remarks>
    //---------------------------------------------------------------------------
    public class Complex : MethodPackageBase
    {
        public Complex() : base("TorreNia.LanveMex.package.complex", 7000) { }
    }

}
