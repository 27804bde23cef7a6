/*
 * Declares one parameterless read returning a list of MetaDeProducaoPackingBO.
 */
using Domain.Packing;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IMetaDeProducaoPackingRepository
    {
        List<MetaDeProducaoPackingBO> ListaMetas();
    }
}
