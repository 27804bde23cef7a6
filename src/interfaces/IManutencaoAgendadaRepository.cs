/*
 * Declares storage for ManutencaoAgendadaBO records, listed overall, by rule id or by imobilizado
 * item, read by id, saved singly or in sequences, and deleted by id sequence.
 */
using Domain.Frota;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IManutencaoAgendadaRepository
    {
        List<ManutencaoAgendadaBO> ListaManutencoesFuturas();
        List<ManutencaoAgendadaBO> ListaManutencoesFuturas(int idRegra);
        List<ManutencaoAgendadaBO> ListaManutencoesAgendadasParaItemDeImobilizado(int idItemDeImobilizado);
        ManutencaoAgendadaBO ConsultaManutencao(int idManutencao);
        /// <summary>
        /// Returns a plain int, with no nullable result type to mark an empty store.
        /// </summary>
        int ConsultaUltimoId();
        void SalvaManutencoes(IEnumerable<ManutencaoAgendadaBO> manutencoes);
        void SalvaManutencao(ManutencaoAgendadaBO manutencao);
        void ExcluiManutencoes(IEnumerable<int> idsManutencoes);
    }
}
