/*
 * Holds one federation unit's abbreviation and name, plus two pairs of CSRT values for NFe: one
 * pair for homologation and one for production, each pair a nullable id and a string. Every
 * property setter compares the new value with its backing field and returns early when they are
 * equal. Only an actual change stores the value and calls the inherited NotifyPropertyChanged with
 * the matching ModelProperty member.
 */
using GeneratedCode.DAO;
using System;

namespace Domain.Financeiro
{
    /// <summary>
    /// Classe que cuida das regras de negócio de UnidadeDaFederacao
    /// </summary>
    public class UnidadeDaFederacaoBO : BasicBO
    {
        #region var's

        /// <summary>
        /// Backing field for Sigla; strings compare by value here, so assigning an equal but
        /// distinct string raises no notification.
        /// </summary>
        private global::System.String _Sigla;
        /// <summary>
        /// Backing field for Nome; writing it directly would skip the change notification.
        /// </summary>
        private global::System.String _Nome;
        /// <summary>
        /// Nullable id compared with lifted equality: null to null is no change, while 5 to null
        /// notifies.
        /// </summary>
        private global::System.Nullable <global::System.Int32> _IdCsrtNFeHomologacao;
        /// <summary>
        /// Production counterpart of _IdCsrtNFeHomologacao, with the same null comparison rules.
        /// </summary>
        private global::System.Nullable <global::System.Int32> _IdCsrtNFeProducao;
        /// <summary>
        /// Nothing here ties this string to _IdCsrtNFeHomologacao, so either can change without the
        /// other.
        /// </summary>
        private global::System.String _CsrtNFeHomologacao;
        /// <summary>
        /// Production counterpart of _CsrtNFeHomologacao, likewise independent of its id field.
        /// </summary>
        private global::System.String _CsrtNFeProducao;
        
        #endregion
        #region Proprieties
        
        /// <summary>
        /// Propriedade  Sigla
        /// </summary>
        public global::System.String Sigla { get { return _Sigla; } set { if (_Sigla == value) { return; } _Sigla = value; NotifyPropertyChanged(ModelProperty.Sigla); } }
        
        /// <summary>
        /// Propriedade  Nome
        /// </summary>
        public global::System.String Nome { get { return _Nome; } set { if (_Nome == value) { return; } _Nome = value; NotifyPropertyChanged(ModelProperty.Nome); } }
        
        /// <summary>
        /// Propriedade  IdCsrtNFeHomologacao
        /// </summary>
        public global::System.Nullable <global::System.Int32> IdCsrtNFeHomologacao { get { return _IdCsrtNFeHomologacao; } set { if (_IdCsrtNFeHomologacao == value) { return; } _IdCsrtNFeHomologacao = value; NotifyPropertyChanged(ModelProperty.IdCsrtNFeHomologacao); } }
        
        /// <summary>
        /// Propriedade  IdCsrtNFeProducao
        /// </summary>
        public global::System.Nullable <global::System.Int32> IdCsrtNFeProducao { get { return _IdCsrtNFeProducao; } set { if (_IdCsrtNFeProducao == value) { return; } _IdCsrtNFeProducao = value; NotifyPropertyChanged(ModelProperty.IdCsrtNFeProducao); } }
        
        /// <summary>
        /// Propriedade  CsrtNFeHomologacao
        /// </summary>
        public global::System.String CsrtNFeHomologacao { get { return _CsrtNFeHomologacao; } set { if (_CsrtNFeHomologacao == value) { return; } _CsrtNFeHomologacao = value; NotifyPropertyChanged(ModelProperty.CsrtNFeHomologacao); } }
        
        /// <summary>
        /// Propriedade  CsrtNFeProducao
        /// </summary>
        public global::System.String CsrtNFeProducao { get { return _CsrtNFeProducao; } set { if (_CsrtNFeProducao == value) { return; } _CsrtNFeProducao = value; NotifyPropertyChanged(ModelProperty.CsrtNFeProducao); } }
        #endregion
    }
}
