namespace TorreNia.LanveMex.methods.core.package
{
    /// <summary>
    /// basic (default) implementation of package interface
    /// </summary>
    //---------------------------------------------------------------------------
    public class MethodPackage : MethodPackageBase
    {
        /// <summary>
        /// Public constructors for a base whose constructors are internal; PackageFactory.Copy uses
        /// the copy constructor.
        /// </summary>
        public MethodPackage() : base() { }
        public MethodPackage(IMethodPackage src) : base(src) { }
    }
}
