/*
 * Interface for creating patient-side objects by Type and for querying the workplace and whether
 * it is remote.
 */
using TorreNia.LanveMex.common.rpc.registry.transport;
using System;

namespace TorreNia.LanveMex.methods.core
{
    public interface IPatientSideObjectFactory
    {
        bool isRemoteWorkplace { get; }
        WorkplaceInfo GetWorkplaceInfo();

        object CreateInstance(Type type);
    }
}
