/*
 * Declares storage for MovimentacaoFinanceiraBO records, split into pool, consult, save and delete
 * regions. Reads are keyed by movement, transfer, conciliation, current account, financing
 * contract or supplier advance. Two of them return IQueryable, so their queries are built lazily
 * and run only when enumerated, which lets callers add filters first.
 */
using Domain.Financeiro;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.interfaces
{
    public interface IMovimentacaoFinanceiraRepository
    {
        #region Pool

        /// <summary>
        /// Takes only a start date, so the arguments give CarregaPool no upper bound.
        /// </summary>
        void CarregaPool(DateTime dataInicial);

        #endregion

        #region Consultas

        MovimentacaoFinanceiraBO ConsultaMovimentacao(int idMovimentacao);
        /// <summary>
        /// Origin and destination of a transfer are read by the same transfer id through separate
        /// methods.
        /// </summary>
        MovimentacaoFinanceiraBO ConsultaOrigemDeTransferencia(int idTransferencia);
        MovimentacaoFinanceiraBO ConsultaDestinoDeTransferencia(int idTransferencia);
        List<MovimentacaoFinanceiraBO> ListaMovimentacoesIdentificadas(IEnumerable<int> idsMovimentacoes);
        List<MovimentacaoFinanceiraBO> ListaLiberacoesDoFinanciamento(int idContratoDeFinanciamento);
        IQueryable<MovimentacaoFinanceiraBO> ListaMovimentacoesDaTransferencia(int idTransferencia);
        List<MovimentacaoFinanceiraBO> ListaMovimentacoesDaConciliacao(int idConciliacao);
        List<MovimentacaoFinanceiraBO> ListaMovimentacoesConciliadas(int idContaCorrente);
        List<MovimentacaoFinanceiraBO> ListaMovimentacoesDosAdiantamentosAFornecedores(IEnumerable<int> idsAdiantamentos);
        IQueryable<MovimentacaoFinanceiraBO> ListaPagamentosDaContaEVencimento(int idContaCorrente, DateTime dataDeVencimento);
        MovimentacaoFinanceiraBO ConsultaMovimentacaoDeSaldoInicial(int idContaCorrente);
        List<RetencaoEmRecebimentoDeTituloDTO> ListaRetencoesEmRecebimentosDeTitulos(int idMovimentacaoFinanceira);

        #endregion

        #region Salvamento

        void SalvaMovimentacao(MovimentacaoFinanceiraBO movimentacao);
        void SalvaMovimentacoes(IEnumerable<MovimentacaoFinanceiraBO> movimentacoes);

        #endregion

        #region Exclusão

        void ExcluiMovimentacao(int idMovimentacao);

        #endregion
    }
}
