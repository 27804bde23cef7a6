/*
 * Models a company's bank account as a BasicBO. Each settable property raises a change notice only
 * when the new value differs. Four read-only properties split the agency code and the account
 * number into a base part and a check digit. The split is recomputed from the stored strings on
 * every read, so nothing caches it.
 */
using Domain.ContabilidadeGerencial;
using Infra.repositorios.repUtils;
using Infra.TypeExtension;

namespace Domain.Financeiro
{
  // Conta corrente da empresa. CodigoAgencia e Numero trazem o dígito verificador no último caractere.
  public class ContaCorrenteBO : BasicBO
  {
    private BancoBO banco;
    public BancoBO Banco { get => banco; set { if (banco == value) return; banco = value; OnPropertyChanged(PropertyNames.Banco); } }

    private EmpresaBO empresa;
    public EmpresaBO Empresa { get => empresa; set { if (empresa == value) return; empresa = value; OnPropertyChanged(PropertyNames.Empresa); } }

    private string codigoDoConvenioDePagamentos;
    public string CodigoDoConvenioDePagamentos { get => codigoDoConvenioDePagamentos; set { if (codigoDoConvenioDePagamentos == value) return; codigoDoConvenioDePagamentos = value; OnPropertyChanged(PropertyNames.CodigoDoConvenioDePagamentos); } }

    private string codigoAgencia;
    public string CodigoAgencia { get => codigoAgencia; set { if (codigoAgencia == value) return; codigoAgencia = value; OnPropertyChanged(PropertyNames.CodigoAgencia); } }

    private string numero;
    public string Numero { get => numero; set { if (numero == value) return; numero = value; OnPropertyChanged(PropertyNames.Numero); } }

    private string digitoVerificadorDaAgenciaConta;
    public string DigitoVerificadorDaAgenciaConta { get => digitoVerificadorDaAgenciaConta; set { if (digitoVerificadorDaAgenciaConta == value) return; digitoVerificadorDaAgenciaConta = value; OnPropertyChanged(PropertyNames.DigitoVerificadorDaAgenciaConta); } }

    private int numeroDoArquivoDePagamentos;
    public int NumeroDoArquivoDePagamentos { get => numeroDoArquivoDePagamentos; set { if (numeroDoArquivoDePagamentos == value) return; numeroDoArquivoDePagamentos = value; OnPropertyChanged(PropertyNames.NumeroDoArquivoDePagamentos); } }

    /// <summary>
    /// Drops the last character and parses the rest, so "12345" gives 1234. A null, empty or
    /// one-character code leaves an empty string and so gives 0, as does non-numeric text.
    /// </summary>
    public int CodigoAgenciaSemDigitoVerificador => CodigoAgencia.RemoveRight(1).ToInt();

    /// <summary>
    /// Right(1) hands back a null or empty code unchanged, so this digit can itself be null or
    /// empty.
    /// </summary>
    public string DigitoVerificadorDaAgencia => CodigoAgencia.Right(1);

    /// <summary>
    /// The same split for the account: "0123456" gives 12345. The result is a long, so longer
    /// numbers fit.
    /// </summary>
    public long NumeroContaSemDigitoVerificador => Numero.RemoveRight(1).ToLong();

    public string DigitoVerificadorDaConta => Numero.Right(1);
  }
}
