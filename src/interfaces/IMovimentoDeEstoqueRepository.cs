/*
 * Declares storage for MovimentoDeEstoqueBO records, addressed by movement id or by an origem
 * string with one or many origin ids, and also accepting MovimentoDeEstoqueDTO input on save.
 * QueryMovimentos exposes an IQueryable, so callers can compose filters that run only on
 * enumeration.
 */
using Domain.Estoques;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.interfaces
{
    public interface IMovimentoDeEstoqueRepository
    {
        IQueryable<MovimentoDeEstoqueBO> QueryMovimentos { get; }

        #region Pool

        void CriaPoolPorIdOrigem(string origem, List<int> idsOrigens);

        #endregion

        #region Consultas

        List<MovimentoDeEstoqueBO> ListaMovimentos(string origem, int idOrigem);
        List<MovimentoDeEstoqueBO> ListaMovimentos(string origem, IEnumerable<int> idsOrigens);
        List<MovimentoDeEstoqueBO> ListaMovimentos(int idLocal, List<int> idsItens, DateTime dataInicial, DateTime dataFinal);
        List<BalancoDeOrdemDeServicoDTO.Movimento> ListaMovimentosDeOrdemDeServico(int idOrdemDeServico);
        MovimentoDeEstoqueBO Consulta(int idMovimento);
        MovimentoDeEstoqueBO Consulta(string origem, int idOrigem);
        /// <summary>
        /// Returns a nullable DateTime, so callers must handle null as well as a date.
        /// </summary>
        DateTime? ConsultaMenorDataDeReferencia(IEnumerable<int> idsLocais, int idItem);

        #endregion

        #region Gravação

        void SalvaMovimento(MovimentoDeEstoqueBO movimento);
        void SalvaMovimentos(IEnumerable<MovimentoDeEstoqueBO> movimentos);
        /// <summary>
        /// Only this single-DTO save takes the submitChanges flag; the sequence overload below has
        /// none.
        /// </summary>
        void Salva(MovimentoDeEstoqueDTO movimento, bool submitChanges);
        void Salva(IEnumerable<MovimentoDeEstoqueDTO> movimentos);

        #endregion

        #region Exclusão

        void ExcluiMovimento(int idMovimento);
        /// <summary>
        /// ExcluiMovimento(origem, ids) and ExcluiMovimentos(origem, ids) share a parameter list
        /// but differ in name, so both exist side by side.
        /// </summary>
        void ExcluiMovimento(string origem, IEnumerable<int> idsOrigens);
        void ExcluiMovimentos(IEnumerable<int> idsMovimentos);
        void ExcluiMovimentos(string origem, int idOrigem);
        void ExcluiMovimentos(string origem, IEnumerable<int> idsOrigens);

        #endregion

        bool IsExisteMovimentacaoEmLote(int idItem);
    }
}
