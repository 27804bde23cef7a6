/*
 * Declares storage for NotaFiscalDeCompraBO records. Lists filter by ids, by inscrição estadual
 * with an entry-date range, by imobilizado items, contas a pagar or service orders. Single reads
 * go through four ConsultaNota overloads told apart by parameter types, and
 * CarregaUnidadesDeMedidaDaOrdemDeCompra acts on a note object passed in rather than returning
 * one.
 */
using Domain.Compras;
using System;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface INotaFiscalDeCompraRepository
    {
        #region Consultas

        List<NotaFiscalDeCompraBO> ListaNotas(IEnumerable<int> idsNotas);
        
        List<NotaFiscalDeCompraBO> ListaNotas(int idInscricaoEstadual, DateTime dataDeEntradaInicial, DateTime dataDeEntradaFinal);

        List<NotaFiscalDeCompraBO> ListaNotasDeCompraDeImobilizado(int idInscricaoEstadual, DateTime dataInicial, DateTime dataFinal);
        List<NotaFiscalDeCompraBO> ListaNotasRelacionadasAItemDeImobilizado(int idItemDeImobilizado);
        List<NotaFiscalDeCompraBO> ListaNotasRelacionadasAContasAPagar(IEnumerable<int> idsContasAPagar);
        List<NotaFiscalDeCompraBO> ListaNotasRelacionadasAOrdensDeServicosFrotas(IEnumerable<int> idsOrdens);
        List<NotaFiscalDeCompraBO> ListaCuponsFiscaisAcobertados(int idNota);
        /// <summary>
        /// The only overload that receives an IRepositorio from the caller.
        /// </summary>
        NotaFiscalDeCompraBO ConsultaNota(int idNota, IRepositorio repositorio);
        NotaFiscalDeCompraBO ConsultaNota(string chaveDeAcesso, int idFornecedor, int numeroDaNota, string serieDaNota);
        NotaFiscalDeCompraBO ConsultaNota(int idFornecedor, int numeroDaNota, string serieDaNota);
        /// <summary>
        /// Argument order matters: ConsultaNota(10, "abc") binds here, while a call starting with
        /// the key string binds to the four-argument overload.
        /// </summary>
        NotaFiscalDeCompraBO ConsultaNota(int idFornecedor, string chaveDeAcesso);

        void CarregaUnidadesDeMedidaDaOrdemDeCompra(NotaFiscalDeCompraBO nota);

        #endregion

        #region Gravação

        void SalvaNota(NotaFiscalDeCompraBO nota);

        #endregion

        #region Exclusão

        void ExcluiNota(int idNota);

        #endregion
    }
}
