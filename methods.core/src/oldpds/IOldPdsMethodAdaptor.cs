/*
 * Turns grouped old-format blocks into a list of objects for one method.
 */
namespace TorreNia.LanveMex.methods.core.oldpds
{
    using System;
    using System.Collections.Generic;

    public interface IOldPdsMethodAdaptor
    {
        List<object> Convert(GroupedBlocks OldPdsblocks);
    }
}
