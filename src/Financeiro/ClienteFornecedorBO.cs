/*
 * Models a party that may be a client, a supplier or both, with identity documents, address,
 * contacts, charging and protest preferences, and linked account ids. The Juridica flag picks
 * between Cnpj and Cpf for the derived identity properties. Nested DadosPixBO and ContaCorrente
 * hold Pix data and bank accounts. Municipio loads the city from the repository on first read and
 * caches it until IdMunicipio changes. Each setter returns early on an unchanged value, so
 * OnPropertyChanged fires only on real changes.
 */
using System;
using System.Collections.Generic;
using Infra.repositorios.repUtils;
using Infra.TypeExtension;

namespace Domain.Financeiro
{
  public class ClienteFornecedorBO : BasicBO
  {
    private string nome;
    public string Nome { get => nome; set { if (nome == value) return; nome = value; OnPropertyChanged(PropertyNames.Nome); } }

    /// <summary>
    /// Juridica drives CnpjCpf, IsPessoaJuridica and RaizDoCnpj, but changing it raises a
    /// notification only for Juridica, not for those derived values.
    /// </summary>
    private bool juridica;
    public bool Juridica { get => juridica; set { if (juridica == value) return; juridica = value; OnPropertyChanged(PropertyNames.Juridica); } }

    private string logradouro;
    public string Logradouro { get => logradouro; set { if (logradouro == value) return; logradouro = value; OnPropertyChanged(PropertyNames.Logradouro); } }

    private string numero;
    public string Numero { get => numero; set { if (numero == value) return; numero = value; OnPropertyChanged(PropertyNames.Numero); } }

    private string complemento;
    public string Complemento { get => complemento; set { if (complemento == value) return; complemento = value; OnPropertyChanged(PropertyNames.Complemento); } }

    private string bairro;
    public string Bairro { get => bairro; set { if (bairro == value) return; bairro = value; OnPropertyChanged(PropertyNames.Bairro); } }

    private string cep;
    public string Cep { get => cep; set { if (cep == value) return; cep = value; OnPropertyChanged(PropertyNames.Cep); } }

    private string emailNotificacaoPagamentos;
    public string EmailNotificacaoPagamentos { get => emailNotificacaoPagamentos; set { if (emailNotificacaoPagamentos == value) return; emailNotificacaoPagamentos = value; OnPropertyChanged(PropertyNames.EmailNotificacaoPagamentos); } }

    private string nomeFantasia;
    public string NomeFantasia { get => nomeFantasia; set { if (nomeFantasia == value) return; nomeFantasia = value; OnPropertyChanged(PropertyNames.NomeFantasia); } }

    private string cnpj;
    /// <summary>
    /// Cnpj and Cpf are both stored whatever Juridica says; only the derived properties choose one.
    /// </summary>
    public string Cnpj { get => cnpj; set { if (cnpj == value) return; cnpj = value; OnPropertyChanged(PropertyNames.Cnpj); } }

    private string cpf;
    public string Cpf { get => cpf; set { if (cpf == value) return; cpf = value; OnPropertyChanged(PropertyNames.Cpf); } }

    private string codigoIsoDoPais;
    public string CodigoIsoDoPais { get => codigoIsoDoPais; set { if (codigoIsoDoPais == value) return; codigoIsoDoPais = value; OnPropertyChanged(PropertyNames.CodigoIsoDoPais); } }

    private string inscricaoEstadual;
    public string InscricaoEstadual { get => inscricaoEstadual; set { if (inscricaoEstadual == value) return; inscricaoEstadual = value; OnPropertyChanged(PropertyNames.InscricaoEstadual); } }

    private string inscricaoMunicipal;
    public string InscricaoMunicipal { get => inscricaoMunicipal; set { if (inscricaoMunicipal == value) return; inscricaoMunicipal = value; OnPropertyChanged(PropertyNames.InscricaoMunicipal); } }

    private string rg;
    public string Rg { get => rg; set { if (rg == value) return; rg = value; OnPropertyChanged(PropertyNames.Rg); } }

    private string email;
    public string Email { get => email; set { if (email == value) return; email = value; OnPropertyChanged(PropertyNames.Email); } }

    private string emailNFe;
    public string EmailNFe { get => emailNFe; set { if (emailNFe == value) return; emailNFe = value; OnPropertyChanged(PropertyNames.EmailNFe); } }

    private string telefone;
    public string Telefone { get => telefone; set { if (telefone == value) return; telefone = value; OnPropertyChanged(PropertyNames.Telefone); } }

    private string telefone1;
    public string Telefone1 { get => telefone1; set { if (telefone1 == value) return; telefone1 = value; OnPropertyChanged(PropertyNames.Telefone1); } }

    private string telefone2;
    public string Telefone2 { get => telefone2; set { if (telefone2 == value) return; telefone2 = value; OnPropertyChanged(PropertyNames.Telefone2); } }

    private string fax;
    public string Fax { get => fax; set { if (fax == value) return; fax = value; OnPropertyChanged(PropertyNames.Fax); } }

    private string formaDeCobranca;
    public string FormaDeCobranca { get => formaDeCobranca; set { if (formaDeCobranca == value) return; formaDeCobranca = value; OnPropertyChanged(PropertyNames.FormaDeCobranca); } }

    private bool isCliente;
    /// <summary>
    /// IsCliente and IsFornecedor are independent flags, so both can be true at once, or both
    /// false.
    /// </summary>
    public bool IsCliente { get => isCliente; set { if (isCliente == value) return; isCliente = value; OnPropertyChanged(PropertyNames.IsCliente); } }

    private bool isFornecedor;
    public bool IsFornecedor { get => isFornecedor; set { if (isFornecedor == value) return; isFornecedor = value; OnPropertyChanged(PropertyNames.IsFornecedor); } }

    private bool ativo;
    public bool Ativo { get => ativo; set { if (ativo == value) return; ativo = value; OnPropertyChanged(PropertyNames.Ativo); } }

    private bool isProtestar;
    public bool IsProtestar { get => isProtestar; set { if (isProtestar == value) return; isProtestar = value; OnPropertyChanged(PropertyNames.IsProtestar); } }

    private int diasProtesto;
    /// <summary>
    /// Stored whatever IsProtestar says; nothing here requires a positive value or zero when
    /// protest is off.
    /// </summary>
    public int DiasProtesto { get => diasProtesto; set { if (diasProtesto == value) return; diasProtesto = value; OnPropertyChanged(PropertyNames.DiasProtesto); } }

    private int? idContaCliente;
    /// <summary>
    /// Null means no account is linked for that role.
    /// </summary>
    public int? IdContaCliente { get => idContaCliente; set { if (idContaCliente == value) return; idContaCliente = value; OnPropertyChanged(PropertyNames.IdContaCliente); } }

    private int? idContaFornecedor;
    public int? IdContaFornecedor { get => idContaFornecedor; set { if (idContaFornecedor == value) return; idContaFornecedor = value; OnPropertyChanged(PropertyNames.IdContaFornecedor); } }

    // Só os dígitos do CNPJ (pessoa jurídica) ou do CPF.
    public string CnpjCpf => Juridica ? Cnpj : Cpf;

    /// <summary>
    /// Alias of Juridica with no setter, so it always reads the current flag.
    /// </summary>
    public bool IsPessoaJuridica => Juridica;

    // Os oito primeiros dígitos do CNPJ, comuns à matriz e às filiais; vazio para pessoa física.
    public string RaizDoCnpj => Juridica ? CnpjCpf.DesformataCnpjCpf().Left(8) : string.Empty;

    /// <summary>
    /// Created with the object and not replaceable by callers, who fill its fields instead;
    /// AutorizacaoDePagamentoBO reads its Chave to split Pix items.
    /// </summary>
    public DadosPixBO DadosPix { get; } = new DadosPixBO();

    /// <summary>
    /// Settable, so it may be replaced or set to null; AutorizacaoDePagamentoBO reads only its
    /// first entry and guards against null.
    /// </summary>
    public List<ContaCorrente> ContasCorrentes { get; set; } = new List<ContaCorrente>();

    private int idMunicipio;
    /// <summary>
    /// Changing the id clears the cached municipio, so the next Municipio read fetches the new city
    /// instead of returning the old one.
    /// </summary>
    public int IdMunicipio { get => idMunicipio; set { if (idMunicipio == value) return; idMunicipio = value; municipio = null; OnPropertyChanged(PropertyNames.IdMunicipio); } }

    private MunicipioBO municipio;
    /// <summary>
    /// Lazy load: returns the cached city if present, else queries repositorio.Municipios with
    /// idMunicipio; an id never set is still queried as 0.
    /// </summary>
    public MunicipioBO Municipio
    {
      get
      {
        if (municipio != null) return municipio;
        municipio = repositorio.Municipios.ConsultaMunicipio(idMunicipio);
        // Throwing leaves the cache null, so callers never get a null Municipio and the next read
        // queries again.
        if (municipio == null) throw new Exception($"Município {idMunicipio} não encontrado!");
        // Keeps the city's own Repositorio if it has one; otherwise gives it this object's, so
        // both use the same repository.
        municipio.Repositorio = municipio.Repositorio ?? repositorio;
        return municipio;
      }
    }

    /// <summary>
    /// An empty or whitespace Chave makes AutorizacaoDePagamentoBO treat the party's Pix items as
    /// keyless.
    /// </summary>
    public class DadosPixBO : BasicBO
    {
      private string chave;
      public string Chave { get => chave; set { if (chave == value) return; chave = value; OnPropertyChanged(PropertyNames.Chave); } }

      private string tipoDeChave;
      public string TipoDeChave { get => tipoDeChave; set { if (tipoDeChave == value) return; tipoDeChave = value; OnPropertyChanged(PropertyNames.TipoDeChave); } }

      private int? idBanco;
      /// <summary>
      /// IdBanco and Banco are independent: setting one neither loads nor clears the other.
      /// </summary>
      public int? IdBanco { get => idBanco; set { if (idBanco == value) return; idBanco = value; OnPropertyChanged(PropertyNames.IdBanco); } }

      private BancoBO banco;
      public BancoBO Banco { get => banco; set { if (banco == value) return; banco = value; OnPropertyChanged(PropertyNames.Banco); } }
    }

    // Conta bancária do cliente/fornecedor, com agência e conta já separadas dos seus dígitos verificadores.
    public class ContaCorrente : BasicBO
    {
      private BancoBO banco;
      /// <summary>
      /// The first account's Banco.Codigo is what AutorizacaoDePagamentoBO compares with the paying
      /// bank.
      /// </summary>
      public BancoBO Banco { get => banco; set { if (banco == value) return; banco = value; OnPropertyChanged(PropertyNames.Banco); } }

      private int codigoAgenciaSemDigitoVerificador;
      /// <summary>
      /// Stored as a number, so leading zeros are dropped: agency "0123" becomes 123; the check
      /// digits are strings and can hold letters.
      /// </summary>
      public int CodigoAgenciaSemDigitoVerificador { get => codigoAgenciaSemDigitoVerificador; set { if (codigoAgenciaSemDigitoVerificador == value) return; codigoAgenciaSemDigitoVerificador = value; OnPropertyChanged(PropertyNames.CodigoAgenciaSemDigitoVerificador); } }

      private string digitoVerificadorDaAgencia;
      public string DigitoVerificadorDaAgencia { get => digitoVerificadorDaAgencia; set { if (digitoVerificadorDaAgencia == value) return; digitoVerificadorDaAgencia = value; OnPropertyChanged(PropertyNames.DigitoVerificadorDaAgencia); } }

      private long numeroContaSemDigitoVerificador;
      public long NumeroContaSemDigitoVerificador { get => numeroContaSemDigitoVerificador; set { if (numeroContaSemDigitoVerificador == value) return; numeroContaSemDigitoVerificador = value; OnPropertyChanged(PropertyNames.NumeroContaSemDigitoVerificador); } }

      private string digitoVerificadorDaConta;
      public string DigitoVerificadorDaConta { get => digitoVerificadorDaConta; set { if (digitoVerificadorDaConta == value) return; digitoVerificadorDaConta = value; OnPropertyChanged(PropertyNames.DigitoVerificadorDaConta); } }

      private string digitoVerificadorDaAgenciaConta;
      /// <summary>
      /// A combined check digit kept apart from the two individual ones; nothing here computes or
      /// validates any of them.
      /// </summary>
      public string DigitoVerificadorDaAgenciaConta { get => digitoVerificadorDaAgenciaConta; set { if (digitoVerificadorDaAgenciaConta == value) return; digitoVerificadorDaAgenciaConta = value; OnPropertyChanged(PropertyNames.DigitoVerificadorDaAgenciaConta); } }

      private string tipoDeConta;
      public string TipoDeConta { get => tipoDeConta; set { if (tipoDeConta == value) return; tipoDeConta = value; OnPropertyChanged(PropertyNames.TipoDeConta); } }
    }
  }
}
