/*
 * Holds two ints, IdContaCorrente and IdUsuario, on a BasicBO subclass. Each setter returns when
 * the new value equals the stored one; otherwise it stores the value and calls OnFieldChanged with
 * the matching EntityFieldID.
 */
using System.Xml.Serialization;
using System.Data.Linq.Mapping;
using System.Runtime.ConstrainedExecution;

namespace Domain.ContabilidadeGerencial {
    public class PermissaoDeAcessoAContaCorrenteBO : BasicBO {

        #region private fields

        
        int idContaCorrente;
        
        int idUsuario;
        
        #endregion
        
        #region public Properties

        public int IdContaCorrente {
            get {
                return this.idContaCorrente;
            }
            set {
                // Zero is compared like any other int. A new instance starts at 0, so assigning 0
                // first reports nothing.
                if ((this.idContaCorrente == value)) {
                    return;
                }
                this.idContaCorrente = value;
                this.OnFieldChanged(EntityFieldID.IdContaCorrente);
            }
        }
        
        public int IdUsuario {
            get {
                return this.idUsuario;
            }
            set {
                if ((this.idUsuario == value)) {
                    return;
                }
                this.idUsuario = value;
                this.OnFieldChanged(EntityFieldID.IdUsuario);
            }
        }
        #endregion

    }
}
