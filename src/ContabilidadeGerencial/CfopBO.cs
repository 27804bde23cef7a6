/*
 * Holds the Nome and Natureza strings and six boolean flags in private fields, each behind a
 * property whose setter reports only real changes. Each setter compares the incoming value with
 * the stored one and returns at once when they match. Otherwise it stores the value, then calls
 * the inherited OnFieldChanged with the EntityFieldID member named after that property. Strings
 * are compared ordinally and booleans by value.
 */
using System.Xml.Serialization;
using System;
using System.Data.Linq.Mapping;
using System.Runtime.ConstrainedExecution;

namespace Domain.ContabilidadeGerencial {
    public class CfopBO : BasicBO {

        #region private fields

        
        string nome;
        
        bool foraDoEstado;
        
        bool utilizavelEmNFSe;
        
        bool utilizavelEmCTe;
        
        bool creditoIcms;
        
        bool creditoIcmsST;
        
        bool creditoIpi;
        
        string natureza;
        #endregion
        
        #region public Properties

        public string Nome {
            get {
                return this.nome;
            }
            set {
                // Ordinal comparison is case-sensitive, so changing "abc" to "ABC" counts as a
                // change. The static string.Equals treats two nulls as equal, so null to null is
                // skipped, while null to "" is reported.
                if ((string.Equals(this.nome, value, System.StringComparison.Ordinal) == true)) {
                    return;
                }
                this.nome = value;
                // The field is written before this call, so anything OnFieldChanged reads back
                // from this object already sees the new Nome.
                this.OnFieldChanged(EntityFieldID.Nome);
            }
        }
        
        public bool ForaDoEstado {
            get {
                return this.foraDoEstado;
            }
            set {
                // Booleans use the same guard: setting ForaDoEstado to false when it is already
                // false ends here with no notification. Only a flip from false to true, or back,
                // reaches OnFieldChanged.
                if ((this.foraDoEstado == value)) {
                    return;
                }
                this.foraDoEstado = value;
                this.OnFieldChanged(EntityFieldID.ForaDoEstado);
            }
        }
        
        public bool UtilizavelEmNFSe {
            get {
                return this.utilizavelEmNFSe;
            }
            set {
                if ((this.utilizavelEmNFSe == value)) {
                    return;
                }
                this.utilizavelEmNFSe = value;
                this.OnFieldChanged(EntityFieldID.UtilizavelEmNFSe);
            }
        }
        
        public bool UtilizavelEmCTe {
            get {
                return this.utilizavelEmCTe;
            }
            set {
                if ((this.utilizavelEmCTe == value)) {
                    return;
                }
                this.utilizavelEmCTe = value;
                this.OnFieldChanged(EntityFieldID.UtilizavelEmCTe);
            }
        }
        
        public bool CreditoIcms {
            get {
                return this.creditoIcms;
            }
            set {
                if ((this.creditoIcms == value)) {
                    return;
                }
                this.creditoIcms = value;
                this.OnFieldChanged(EntityFieldID.CreditoIcms);
            }
        }
        
        public bool CreditoIcmsST {
            get {
                return this.creditoIcmsST;
            }
            set {
                if ((this.creditoIcmsST == value)) {
                    return;
                }
                this.creditoIcmsST = value;
                this.OnFieldChanged(EntityFieldID.CreditoIcmsST);
            }
        }
        
        public bool CreditoIpi {
            get {
                return this.creditoIpi;
            }
            set {
                if ((this.creditoIpi == value)) {
                    return;
                }
                this.creditoIpi = value;
                this.OnFieldChanged(EntityFieldID.CreditoIpi);
            }
        }
        
        public string Natureza {
            get {
                return this.natureza;
            }
            set {
                // Natureza follows the Nome rule: the comparison is ordinal and case-sensitive,
                // and null equals only null.
                if ((string.Equals(this.natureza, value, System.StringComparison.Ordinal) == true)) {
                    return;
                }
                this.natureza = value;
                this.OnFieldChanged(EntityFieldID.Natureza);
            }
        }
        #endregion

    }
}
