/*
 * Declares storage for LancamentoIRPFBO entries, read by id, by company and date range or by an id
 * list, saved singly or in sequences, and deleted by id, origin, start date or financing contract.
 */
using Domain.IRPF;
using System;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface ILancamentoIRPFRepository
    {
        #region Consultas

        LancamentoIRPFBO ConsultaLancamentoBO(int idLancamento);
        List<LancamentoIRPFBO> Lista(int idEmpresa, DateTime dataInicial, DateTime dataFinal);
        List<LancamentoIRPFBO> Lista(IEnumerable<int> idsLancamentos);
        /// <summary>
        /// Returns the nested Partida items of the given entries rather than whole LancamentoIRPFBO
        /// objects.
        /// </summary>
        List<LancamentoIRPFBO.Partida> ListaPartidasDosLancamentos(IEnumerable<int> idsLancamentos);

        #endregion

        #region Gravação

        void Salva(LancamentoIRPFBO lancamento);
        void Salva(IEnumerable<LancamentoIRPFBO> lancamentos);
        void AtualizaImovelRural(IEnumerable<LancamentoIRPFBO.Partida> partidas);

        #endregion

        #region Exclusão

        void Exclui(int idLancamento);
        void ExcluiLancamentoDaOrigem(int idOrigem);
        void ExcluiLancamentosDasOrigens(List<int> idsOrigens);
        void ExcluiLancamentosAPartirDe(DateTime dataInicial);
        void ExcluiLancamentosDoFinanciamento(int idContratoDeFinanciamento);

        #endregion
    }
}
