/*
 * Declares storage for ItemDeImobilizadoBO records along with targeted updates. Besides reads and
 * full saves, three methods take alteration DTOs from DataTransfer.DTO, so a residual-value rate
 * or a depreciation account can be changed without passing a whole item.
 */
using Domain.Imobilizado;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IItemDeImobilizadoRepository
    {
        void CriaPool();
        List<ItemDeImobilizadoBO> ListaItensAtivos();
        List<ItemDeImobilizadoBO> ListaItensProprios(int idInscricaoEstadual);
        ItemDeImobilizadoBO Consulta(int idItem);
        /// <summary>
        /// Returns a plain int, so the signature offers no null to mark an item without readings.
        /// </summary>
        int ConsultaUltimaLeituraDeHorimetroOdometro(int idItem);
        void Salva(ItemDeImobilizadoBO item);
        void ExcluiItem(int idItem);
        void SalvaTaxaDeValorResidual(DataTransfer.DTO.AlteracaoDeTaxaDeValorResidualDTO alteracao);
        void SalvaContaDebitoDepreciacao(DataTransfer.DTO.AlteracaoDeContaContabilDeImobilizadoDTO alteracao);
        void SalvaContaCreditoDepreciacao(DataTransfer.DTO.AlteracaoDeContaContabilDeImobilizadoDTO alteracao);
    }
}
