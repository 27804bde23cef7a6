/*
 * Declares storage for MDFeBO records and an int-valued ConsultaNumeroDoUltimoManifesto scoped by
 * inscrição estadual id.
 */
using Domain.Vendas;
using System.Collections.Generic;

namespace Domain.interfaces
{
    #region MDFeRepositoty

    public interface IMDFeRepository
    {
        MDFeBO ConsultaMDFe(int idMDFe);
        List<MDFeBO> ListaMDFes(IEnumerable<int> idsMDFes);
        int ConsultaNumeroDoUltimoManifesto(int idInscricaoEstadual);
        void SalvaMDFe(MDFeBO mdfe);
        void ExcluiMDFe(int idMDFe);
    }

    #endregion
}
