/*
 * Declares read access to ImpostoBO records, with CriaPool and ListaImpostos both scoped by a
 * company id.
 */
using Domain.ContabilidadeGerencial;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IImpostoRepository
    {
        void CriaPool(int idEmpresa);
        List<ImpostoBO> ListaImpostos(int idEmpresa);
        ImpostoBO ConsultaImposto(int idImposto);
    }
}
