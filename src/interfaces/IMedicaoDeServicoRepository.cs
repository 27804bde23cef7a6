/*
 * Declares storage for MedicaoDeServicoBO records, read by id, id list or ordem de compra id,
 * saved singly and deleted by one id or a sequence.
 */
using Domain.Compras;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IMedicaoDeServicoRepository
    {
        MedicaoDeServicoBO ConsultaMedicao(int idMedicao);
        List<MedicaoDeServicoBO> ListaMedicoes(IEnumerable<int> idsMedicoes);
        List<MedicaoDeServicoBO> ListaMedicoesDeOrdemDeCompra(int idOrdem);
        void SalvaMedicao(MedicaoDeServicoBO medicao);
        void ExcluiMedicao(int idMedicao);
        void ExcluiMedicoes(IEnumerable<int> idsMedicoes);
    }
}
