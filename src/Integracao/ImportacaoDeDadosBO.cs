/*
 * Imports delimited text rows of three kinds (client/supplier registrations, payable titles and
 * receivable titles), checks each row against repository data, and turns accepted rows into
 * business objects and accounting entries. Each Item holds one raw row, and its ClienteFornecedor,
 * ContaAPagar and ContaAReceber views split that row on semicolons into trimmed fields, or null
 * for blank ones. A Valida method walks every item and appends numbered Erro messages. While doing
 * so it fills derived values on the row views: municipality, client or supplier id, agricultural
 * year, and the link to an existing title. The Cria, Altera and Contabiliza methods read those
 * derived values, so the matching Valida method has to run first on the same instance. Items and
 * errors subscribe to this object's PropertyChanged, so a later change of its id or repository
 * reaches them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Infra.TypeExtension;
using Infra.Service;
using Constants;
using Domain.Financeiro;
using Domain.ContabilidadeGerencial;

namespace Domain.Integracao
{
    /// <summary>
    /// Holds one import batch: header values copied from a DTO, the parsed rows in Itens and the
    /// validation messages in Erros. The repository, Id and NotifyPropertyChanged come from
    /// BasicBO. Every setter here returns early when the new value equals the stored one, so
    /// handlers subscribed by AdicionaItem and AdicionaErro only run on real changes.
    /// </summary>
    public class ImportacaoDeDadosBO : BasicBO
    {
        /// <summary>
        /// Rows in arrival order. The list instance never changes, only its contents; nothing here
        /// removes rows, and Atualiza appends without clearing.
        /// </summary>
        public List<Item> Itens { get; } = new List<Item>();
        /// <summary>
        /// Every Valida method appends here and none clears the list. Callers inspect it after
        /// validation, and running two validations on one instance mixes their messages, each set
        /// numbered from 1.
        /// </summary>
        public List<Erro> Erros { get; } = new List<Erro>();
        private string tipo;
        public string Tipo
        {
            get
            {
                return tipo;
            }
            set
            {
                if (String.Equals(tipo, value))
                {
                    return;
                }
                tipo = value;
                NotifyPropertyChanged(TP.Tipo);
            }
        }
        private DateTime dataEHora;
        public DateTime DataEHora
        {
            get
            {
                return dataEHora;
            }
            set
            {
                if (DateTime.Equals(dataEHora, value))
                {
                    return;
                }
                dataEHora = value;
                NotifyPropertyChanged(TP.DataEHora);
            }
        }
        private int idUsuario;
        public int IdUsuario
        {
            get
            {
                return idUsuario;
            }
            set
            {
                if (idUsuario == value)
                {
                    return;
                }
                idUsuario = value;
                NotifyPropertyChanged(TP.IdUsuario);
            }
        }
        private int? idUnidadeDeNegocio;
        /// <summary>
        /// Nullable, but ValidaContasAPagar and ValidaContasAReceber read .Value, which throws
        /// InvalidOperationException when no unit is set. So it must be assigned before either of
        /// them runs. The Cria and Altera methods copy it onto every title they return.
        /// </summary>
        public int? IdUnidadeDeNegocio
        {
            get
            {
                return idUnidadeDeNegocio;
            }
            set
            {
                if (Nullable.Equals(idUnidadeDeNegocio, value))
                {
                    return;
                }
                idUnidadeDeNegocio = value;
                NotifyPropertyChanged(TP.IdUnidadeDeNegocio);
            }
        }
        private int idContaContabil;
        /// <summary>
        /// Counterpart account of every entry built by the Contabiliza methods. For payables it is
        /// debited against the supplier account; for receivables it is credited against the client
        /// account.
        /// </summary>
        public int IdContaContabil
        {
            get
            {
                return idContaContabil;
            }
            set
            {
                if (idContaContabil == value)
                {
                    return;
                }
                idContaContabil = value;
                NotifyPropertyChanged(TP.IdContaContabil);
            }
        }
        private DateTime dataDaTransacao;
        /// <summary>
        /// Its date part, with the time dropped, becomes the emission date of every title built by
        /// the adapta overloads, whatever DataEmissao the row carried. The row's own emission date
        /// is only used during validation to find the agricultural year.
        /// </summary>
        public DateTime DataDaTransacao
        {
            get
            {
                return dataDaTransacao;
            }
            set
            {
                if (DateTime.Equals(dataDaTransacao, value))
                {
                    return;
                }
                dataDaTransacao = value;
                NotifyPropertyChanged(TP.DataDaTransacao);
            }
        }
        private string sumario;
        /// <summary>
        /// Semicolon-separated totals line declared by the sender. ValidaContasAPagar and
        /// ValidaContasAReceber parse it with the matching Sumario class and compare it with the
        /// row count and with the sums of the accepted values.
        /// </summary>
        public string Sumario
        {
            get
            {
                return sumario;
            }
            set
            {
                if (String.Equals(sumario, value))
                {
                    return;
                }
                sumario = value;
                NotifyPropertyChanged(TP.Sumario);
            }
        }

        #region auxiliares

        /// <summary>
        /// Ids of client/supplier records marked for exclusion. Id is only filled by
        /// ValidaClientesFornecedores for rows whose operation and document passed and whose record
        /// was found, so any other exclusion row contributes 0.
        /// </summary>
        public List<int> IdsDeClientesFornecedoresAExcluir
        {
            get
            {
                return Itens.Select(i => i.ClienteFornecedor).Where(c => c.Operacao == Constants.Constants.OperacoesInclusaoAlteracaoExclusao.EXCLUSAO).Select(c => c.Id).ToList();
            }
        }

        /// <summary>
        /// Reads ContaAPagarBO.Id, which ValidaContasAPagar sets only for exclusion rows whose
        /// title exists and has no payments. A row left unlinked has a null ContaAPagarBO, so this
        /// list is meant to be read after a validation that produced no errors.
        /// </summary>
        public List<int> IdsDeContasAPagarAExcluir
        {
            get
            {
                return Itens.Select(i => i.ContaAPagar).Where(c => c.IsExclusao).Select(c => c.ContaAPagarBO.Id).ToList();
            }
        }

        /// <summary>
        /// Same rule as IdsDeContasAPagarAExcluir for receivables: ContaAReceberBO is linked by
        /// ValidaContasAReceber only when the title exists and has no receipts.
        /// </summary>
        public List<int> IdsDeContasAReceberAExcluir
        {
            get
            {
                return Itens.Select(i => i.ContaAReceber).Where(c => c.IsExclusao).Select(c => c.ContaAReceberBO.Id).ToList();
            }
        }

        /// <summary>
        /// Read from the system parameters on every access, with no caching; adapta reads it twice
        /// for each client/supplier it copies.
        /// </summary>
        public bool IsProtestar
        {
            get
            {
                return repositorio.ParametrosDeSistema.ValorDeParametroAsBool(Constants.Constants.ParametrosDeSistema.IS_PROTESTAR_VISIVEL);
            }
        }

        /// <summary>
        /// Also read from the system parameters on every access. adapta uses it only when
        /// IsProtestar is true and stores 0 otherwise.
        /// </summary>
        public int DiasProtesto
        {
            get
            {
                return repositorio.ParametrosDeSistema.ValorDeParametroAsInt(Constants.Constants.ParametrosDeSistema.DIAS_PROTESTO);
            }
        }

        /// <summary>
        /// Attaches a row to this batch. It copies the current Id, sets the repository directly and
        /// subscribes the row to PropertyChanged, so a later change of this object's Id or
        /// repository reaches the row through Item.ImportacaoChanged. There is no duplicate check:
        /// adding the same item twice lists it twice and subscribes its handler twice.
        /// </summary>
        public void AdicionaItem(Item item)
        {
            item.IdImportacao = Id;
            item.Repositorio = repositorio; // como a hierarquia na importação não é respeitada, preciso forçar a associação com o repositório
            // Nothing here unsubscribes, so the item's handler stays attached to this object's
            // event for as long as the batch exists.
            PropertyChanged += new PropertyChangedEventHandler(item.ImportacaoChanged);
            Itens.Add(item);
        }

        /// <summary>
        /// Same attachment as AdicionaItem, for messages. Every Valida method creates its errors
        /// through here, so each error gets the batch Id and repository when it is created and
        /// follows later changes.
        /// </summary>
        public void AdicionaErro(Erro erro)
        {
            erro.IdImportacao = Id;
            erro.Repositorio = repositorio; // como a hierarquia na importação não é respeitada, preciso forçar a associação com o repositório
            PropertyChanged += new PropertyChangedEventHandler(erro.ImportacaoChanged);
            Erros.Add(erro);
        }

        /// <summary>
        /// One AdicionaItem call per element, in enumeration order; a null sequence throws as soon
        /// as the loop starts.
        /// </summary>
        public void AdicionaItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens)
            {
                AdicionaItem(item);
            }
        }

        /// <summary>
        /// One AdicionaErro call per element, in enumeration order, so numbering and subscription
        /// follow the same rules as single additions.
        /// </summary>
        public void AdicionaErros(IEnumerable<Erro> erros)
        {
            foreach (var erro in erros)
            {
                AdicionaErro(erro);
            }
        }

        #endregion

        #region metodos

        /// <summary>
        /// Copies the header values from the DTO through the setters, so only values that differ
        /// raise notifications. It then wraps each DTO row in a new Item holding its raw text and
        /// sequence. Rows are appended to whatever Itens already holds, so a second call on the
        /// same instance doubles the rows.
        /// </summary>
        public void Atualiza(DataTransfer.DTO.ImportacaoDeDadosDTO importacaoDTO)
        {
            DataDaTransacao = importacaoDTO.DataDaTransacao;
            DataEHora = importacaoDTO.DataEHora;
            IdContaContabil = importacaoDTO.IdContaContabil;
            IdUnidadeDeNegocio = importacaoDTO.IdUnidadeDeNegocio;
            IdUsuario = importacaoDTO.IdUsuario;
            Sumario = importacaoDTO.Sumario;
            Tipo = importacaoDTO.Tipo;
            foreach (var item in importacaoDTO.Itens)
            {
                // Only the raw text and its sequence are kept here. The split into fields happens
                // when ClienteFornecedor, ContaAPagar or ContaAReceber is first read.
                var itemBO = new Item() { Dados = item.Dados, Sequencia = item.Sequencia };
                AdicionaItem(itemBO);
            }
        }

        /// <summary>
        /// Validates every row as a client/supplier registration. Each check adds its own message
        /// instead of stopping the row, so one row can yield many errors, all tied to it through
        /// item.Sequencia. Along the way it stores the municipality id and, for alteration and
        /// exclusion, the existing record id on the row view. CriaClientesFornecedores,
        /// AlteraClientesFornecedores and IdsDeClientesFornecedoresAExcluir depend on those stored
        /// values.
        /// </summary>
        public void ValidaClientesFornecedores()
        {
            // Counter shared by all rows of this call and pre-incremented for each message, so the
            // first error is 1, the next 2, and so on. It starts from 0 again in every Valida
            // call.
            var sequencia = 0;
            // Accepted values for the yes/no flags. Anything other than exactly "0" or "1", after
            // the view's trim, is rejected.
            var opcoes = new string[] { "0", "1" };
            // Loaded once per call rather than once per row. Municipalities with a blank IBGE code
            // are left out, so they can never match. The lookup allows several municipalities to
            // share a code, and the first one is used.
            var municipios = repositorio.Municipios.ListaMunicipios().Where(m => !string.IsNullOrWhiteSpace(m.CodigoIBGE)).ToLookup(m => m.CodigoIBGE);
            // Existing clients/suppliers keyed by country code plus document number. An
            // anonymous-type key compares by value, so a key built later with the same property
            // names, order and types finds these entries; the key in the switch below must keep
            // that exact shape or it becomes a different type.
            var clienteFornecedores = repositorio.ClientesFornecedores.ListaClientesFornecedores().ToLookup(c => new { Pais = c.CodigoIsoDoPais, CnpjCpf = c.CnpjCpf });
            foreach (var item in Itens)
            {
                var clienteFornecedor = item.ClienteFornecedor;
                // Stays false unless the operation is one of the known codes. The existence check
                // at the end of the row needs it.
                var operacaoIsValida = false;
                if (clienteFornecedor.Operacao == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "A operação é obrigatória!"));
                }
                else if (!Constants.Constants.OperacoesInclusaoAlteracaoExclusao.operacoes.Contains(clienteFornecedor.Operacao))
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "Operação [" + clienteFornecedor.Operacao + "] desconhecida!"));
                }
                else
                {
                    operacaoIsValida = true;
                }
                // Name is required and may have at most 60 characters. The view has already
                // trimmed it, so surrounding spaces do not count toward the limit.
                if (clienteFornecedor.Nome == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "A razão social é obrigatória."));
                }
                else if (clienteFornecedor.Nome.Length > 60)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A razão social deve conter no máximo 60 caracteres."));
                }
                if (clienteFornecedor.NomeFantasia == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "O nome fantasia é obrigatório."));
                }
                else if (clienteFornecedor.NomeFantasia.Length > 60)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O nome fantasia deve conter no máximo 60 caracteres."));
                }
                // Three states: null when the flag is missing or invalid, true for "1" and false
                // for "0". Null skips both document checks and the RG rule, so a row with a bad
                // flag reports only the flag error and nothing about CNPJ, CPF or RG.
                bool? juridica = null;
                if (clienteFornecedor.Juridica == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "O campo [Jurídica] é obrigatório."));
                }
                else if (!opcoes.Contains(clienteFornecedor.Juridica))
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "O campo [Jurídica] deve conter apenas 0 ou 1."));
                }
                else
                {
                    juridica = (clienteFornecedor.Juridica == "1");
                }
                // Stays false unless the CNPJ passed every check below; cnpjCpfIsValido reads it
                // at the end of the row.
                var cnpjIsValido = false;
                // Flag "1": the CNPJ must be present, exactly 14 characters long and accepted by
                // ValidadorDeCnpj. These are tested in that order, so only the first failure is
                // reported, and the CPF column is not examined in this branch.
                if (juridica == true)
                {
                    if (clienteFornecedor.Cnpj == null)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, "O CNPJ é obrigatório."));
                    }
                    else if (clienteFornecedor.Cnpj.Length != 14)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O CNPJ deve conter 14 dígitos."));
                    }
                    else if (!ValidadorDeCnpj.Valida(clienteFornecedor.Cnpj))
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, "CNPJ inválido."));
                    }
                    else
                    {
                        cnpjIsValido = true;
                    }
                }
                var cpfIsValido = false;
                // Flag "0": the CPF goes through presence, the IsPositiveInt check, length 11 and
                // then ValidadorDeCpf, stopping at the first failure. The CNPJ column is ignored
                // here.
                if (juridica == false)
                {
                    if (clienteFornecedor.Cpf == null)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, "O CPF é obrigatório."));
                    }
                    else if (!clienteFornecedor.Cpf.IsPositiveInt())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O CPF deve conter apenas números."));
                    }
                    else if (clienteFornecedor.Cpf.Length != 11)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O CPF deve conter 11 dígitos."));
                    }
                    else if (!ValidadorDeCpf.Valida(clienteFornecedor.Cpf))
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, "CPF inválido."));
                    }
                    else
                    {
                        cpfIsValido = true;
                    }
                }
                // Country code must be exactly 3 characters. Its value is not checked against any
                // list, but it becomes part of the key used to find an existing record at the end.
                if (clienteFornecedor.Pais == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "O país é obrigatório."));
                }
                else if (clienteFornecedor.Pais.Length != 3)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O país deve conter 3 caracteres."));
                }
                if (clienteFornecedor.InscricaoEstadual != null)
                {
                    if (clienteFornecedor.InscricaoEstadual.Length > 20)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A inscrição estadual deve conter no máximo 20 caracteres."));
                    }
                }
                if (clienteFornecedor.InscricaoMunicipal != null)
                {
                    if (clienteFornecedor.InscricaoMunicipal.Length > 20)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A inscrição municipal deve conter no máximo 20 caracteres."));
                    }
                }
                // The 255-character limit applies to the whole field, and then every
                // comma-separated piece is validated on its own. A field with two bad addresses
                // adds two messages, and an over-long field can still add per-address messages.
                if (clienteFornecedor.Email != null)
                {
                    if (clienteFornecedor.Email.Length > 255)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O e-mail deve conter no máximo 255 caracteres."));
                    }
                    var emails = clienteFornecedor.Email.Split(',');
                    foreach (var email in emails)
                    {
                        if (!ValidadorDeEmail.Valida(email))
                        {
                            AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O e-mail {email} é inválido."));
                        }
                    }
                }
                if (clienteFornecedor.Logradouro != null)
                {
                    if (clienteFornecedor.Logradouro.Length > 60)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O logradouro deve conter no máximo 60 caracteres."));
                    }
                }
                if (clienteFornecedor.Numero != null)
                {
                    if (clienteFornecedor.Numero.Length > 10)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O número deve conter no máximo 10 caracteres."));
                    }
                }
                if (clienteFornecedor.Complemento != null)
                {
                    if (clienteFornecedor.Complemento.Length > 40)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O complemento deve conter no máximo 40 caracteres."));
                    }
                }
                if (clienteFornecedor.Bairro != null)
                {
                    if (clienteFornecedor.Bairro.Length > 40)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O bairro deve conter no máximo 40 caracteres."));
                    }
                }
                if (clienteFornecedor.Cep != null)
                {
                    if (!clienteFornecedor.Cep.IsPositiveInt())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O CEP deve conter apenas números."));
                    }
                    else if (clienteFornecedor.Cep.Length != 8)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O CEP deve conter 8 dígitos."));
                    }
                }
                if (clienteFornecedor.Telefone != null)
                {
                    if (clienteFornecedor.Telefone.Length > 14)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O telefone deve conter no máximo 14 caracteres."));
                    }
                }
                if (clienteFornecedor.Telefone1 != null)
                {
                    if (clienteFornecedor.Telefone1.Length > 14)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O telefone1 deve conter no máximo 14 caracteres."));
                    }
                }
                if (clienteFornecedor.Telefone2 != null)
                {
                    if (clienteFornecedor.Telefone2.Length > 14)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O telefone2 deve conter no máximo 14 caracteres."));
                    }
                }
                if (clienteFornecedor.Fax != null)
                {
                    if (clienteFornecedor.Fax.Length > 14)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O fax deve conter no máximo 14 caracteres."));
                    }
                }
                // RG is refused for legal entities and limited to 20 characters for natural
                // persons. When the Juridica flag was invalid, neither rule runs.
                if (juridica == true)
                {
                    if (clienteFornecedor.Rg != null)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O RG só deve ser informado em caso de pessoa física."));
                    }
                }
                else if (juridica == false)
                {
                    if (clienteFornecedor.Rg != null)
                    {
                        if (clienteFornecedor.Rg.Length > 20)
                        {
                            AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O RG deve conter no máximo 20 caracteres."));
                        }
                    }
                }
                // The Cliente, Fornecedor and Ativo flags only have their form checked here.
                // CriaClientesFornecedores and adapta later treat "1" as true and anything else as
                // false.
                if (clienteFornecedor.IsCliente == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "O campo [Cliente] é obrigatório."));
                }
                else if (!opcoes.Contains(clienteFornecedor.IsCliente))
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "O campo [Cliente] deve conter apenas 0 ou 1."));
                }
                if (clienteFornecedor.IsFornecedor == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "O campo [Fornecedor] é obrigatório."));
                }
                else if (!opcoes.Contains(clienteFornecedor.IsFornecedor))
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "O campo [Fornecedor] deve conter apenas 0 ou 1."));
                }
                if (clienteFornecedor.Ativo == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "O campo [Ativo] é obrigatório."));
                }
                else if (!opcoes.Contains(clienteFornecedor.Ativo))
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "O campo [Ativo] deve conter apenas 0 ou 1."));
                }
                // Municipality code: digits check, exact length 7, then presence in the lookup,
                // stopping at the first failure. Only when all pass is IdMunicipio set for adapta
                // to copy; a failing row keeps IdMunicipio at 0.
                if (clienteFornecedor.CodigoMunicipio == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "O código do município é obrigatório."));
                }
                else if (!clienteFornecedor.CodigoMunicipio.IsPositiveInt())
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O código do município deve conter apenas números."));
                }
                else if (clienteFornecedor.CodigoMunicipio.Length != 7)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O código do município deve conter 7 dígitos."));
                }
                else if (!municipios.Contains(clienteFornecedor.CodigoMunicipio))
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Município {clienteFornecedor.CodigoMunicipio} não cadastrado."));
                }
                else
                {
                    // The ILookup indexer returns every municipality with this code. The Contains
                    // check above guarantees at least one, so First cannot throw here.
                    clienteFornecedor.IdMunicipio = municipios[clienteFornecedor.CodigoMunicipio].First().Id;
                }
                // Required for clients/suppliers, whereas it is optional for payable rows. It must
                // be one of the values in FormasDeCobranca.Opcoes.
                if (clienteFornecedor.FormaDeCobranca == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "A forma de cobrança é obrigatória!"));
                }
                else if (!Constants.Constants.FormasDeCobranca.Opcoes.Contains(clienteFornecedor.FormaDeCobranca))
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Forma de cobrança [" + clienteFornecedor.FormaDeCobranca + "] desconhecida!"));
                }
                // Same rule as Email: a whole-field limit of 255, then each comma-separated
                // address is validated separately and reported with its own message.
                if (clienteFornecedor.EmailNotificacaoPagamentos != null)
                {
                    if (clienteFornecedor.EmailNotificacaoPagamentos.Length > 255)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O e-mail de notiicação de pgto deve conter no máximo 255 caracteres."));
                    }
                    var emails = clienteFornecedor.EmailNotificacaoPagamentos.Split(',');
                    foreach (var email in emails)
                    {
                        if (!ValidadorDeEmail.Valida(email))
                        {
                            AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O e-mail de notiicação de pgto {email} é inválido."));
                        }
                    }
                }
                // Third address list, with the same whole-field limit and per-address validation.
                if (clienteFornecedor.EmailNFe != null)
                {
                    if (clienteFornecedor.EmailNFe.Length > 255)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O e-mail para envio de NF-e deve conter no máximo 255 caracteres."));
                    }
                    var emails = clienteFornecedor.EmailNFe.Split(',');
                    foreach (var email in emails)
                    {
                        if (!ValidadorDeEmail.Valida(email))
                        {
                            AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O e-mail para envio de NF-e {email} é inválido."));
                        }
                    }
                }
                // True only when the flag was valid and the document for that flag passed every
                // check. For example, Juridica "1" with a valid CNPJ gives true even when the CPF
                // column holds anything, because the CPF is not consulted.
                var cnpjCpfIsValido = juridica.HasValue && (juridica.Value ? cnpjIsValido : cpfIsValido);
                // The existence check needs both a known operation and a valid document, because
                // the key is built from the document. A row that fails either already has at least
                // one error.
                if (operacaoIsValida && cnpjCpfIsValido)
                {
                    var cnpjCpf = juridica.Value ? clienteFornecedor.Cnpj : clienteFornecedor.Cpf;
                    var pais = clienteFornecedor.Pais;
                    var key = new { Pais = pais, CnpjCpf = cnpjCpf };
                    // Inclusion must not find the key. Alteration and exclusion must find it and
                    // then record the existing Id on the row view. Inclusion rows keep Id 0.
                    switch (clienteFornecedor.Operacao)
                    {
                        case Constants.Constants.OperacoesInclusaoAlteracaoExclusao.INCLUSAO:
                            if (clienteFornecedores.Contains(key))
                            {
                                AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Cnpj/Cpf {pais} - {cnpjCpf.FormataCnpjCpf()} já cadastrado."));
                            }
                            break;
                        case Constants.Constants.OperacoesInclusaoAlteracaoExclusao.ALTERACAO:
                        case Constants.Constants.OperacoesInclusaoAlteracaoExclusao.EXCLUSAO:
                            if (!clienteFornecedores.Contains(key))
                            {
                                AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Cnpj/Cpf {pais} - {cnpjCpf.FormataCnpjCpf()} não cadastrado."));
                                break;
                            }
                            // First cannot throw because Contains was true. If several records
                            // share country and document, the first in repository order is used.
                            clienteFornecedor.Id = clienteFornecedores[key].First().Id;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Validates every row as a payable title, adding one message per failed check like
        /// ValidaClientesFornecedores. Besides errors, it fills IdFornecedor, IdAnoAgricola and,
        /// for alteration and exclusion, the linked ContaAPagarBO on each row view, and it
        /// accumulates the accepted amounts. After the row loop it compares the row count and those
        /// sums with the totals declared in Sumario. Mismatches become errors with a null item
        /// sequence.
        /// </summary>
        public void ValidaContasAPagar()
        {
            var sequencia = 0;
            // Emission dates must be strictly after today minus ten years and not after today. Due
            // dates must be strictly after today minus ten years and not after today plus twenty
            // years. All bounds are taken once, at the start of the call.
            var dataMinima = DateTime.Today.AddYears(-10);
            var dataMaxima = DateTime.Today;
            var dataMinimaVencimento = DateTime.Today.AddYears(-10);
            var dataMaximaVencimento = DateTime.Today.AddYears(+20);
            // Keyed by id; ToDictionary throws if the repository returns two companies with the
            // same id. Only companies returned by ListaEmpresasPermitidas are accepted by the
            // company check.
            var empresas = repositorio.Empresas.ListaEmpresasPermitidas().ToDictionary(e => e.Id);
            var moedas = repositorio.Moedas.ListaMoedas().ToDictionary(m => m.Id);
            var clienteFornecedores = repositorio.ClientesFornecedores.ListaClientesFornecedores().ToLookup(c => new { Pais = c.CodigoIsoDoPais, CnpjCpf = c.CnpjCpf });
            // Running sums of the values that passed their own checks. A rejected value is not
            // added, so it also shows up as a summary mismatch at the end.
            var sumarioValorPrincipal = default(decimal);
            var sumarioValorTotal = default(decimal);
            var sumarioValorDosJurosProvisionados = default(decimal);
            // Distinct positive origin ids from the file, used only to bound the repository query.
            // For example, ids 5, 12 and 9 give the range 5 to 12. A file with no positive id
            // gives 0 to 0 through DefaultIfEmpty, which keeps Min and Max from throwing on an
            // empty list.
            var ids = Itens.Where(i => i.ContaAPagar.IdOrigem.ToInt() > 0).Select(i => i.ContaAPagar.IdOrigem.ToInt()).Distinct().ToList();
            var idInicial = ids.DefaultIfEmpty().Min();
            var idFinal = ids.DefaultIfEmpty().Max();
            // Loads the existing titles created by integration for this business unit within that
            // range, keyed by origin id. It throws if the unit is not set, and ToDictionary throws
            // if two loaded titles share an origin id. Ids in the range that are not in the file
            // are loaded but never looked up.
            var contasAPagar = repositorio.ContasAPagar.ListaContasAPagarPorOrigem(IdUnidadeDeNegocio.Value, Constants.Constants.OrigensDeCadastros.Integracao, idInicial, idFinal).ToDictionary(c => c.IdOrigem.Value);
            repositorio.Associa(contasAPagar.Values);
            foreach (var item in Itens)
            {
                var contaAPagar = item.ContaAPagar;
                var operacaoIsValida = false;
                if (contaAPagar.Operacao == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "A operação é obrigatória!"));
                }
                else if (!Constants.Constants.OperacoesInclusaoAlteracaoExclusao.operacoes.Contains(contaAPagar.Operacao))
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "Operação [" + contaAPagar.Operacao + "] desconhecida!"));
                }
                else
                {
                    operacaoIsValida = true;
                }
                // Only a valid origin id lets the operation check at the end of the row run.
                var idOrigemIsValido = false;
                // Origin id: required, at most 10 characters, then the IsPositiveInt check. The
                // length test comes first, so an over-long string is reported as too long rather
                // than as non-numeric.
                if (contaAPagar.IdOrigem == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) do título é obrigatório."));
                }
                else if (contaAPagar.IdOrigem.Length > 10)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) do título deve conter no máximo 10 dígitos."));
                }
                else if (!contaAPagar.IdOrigem.IsPositiveInt())
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) do título deve conter apenas números."));
                }
                else
                {
                    idOrigemIsValido = true;
                }
                // Company id goes through the same format checks and must be among the permitted
                // companies loaded above. A failure here adds a message but does not block the
                // operation check.
                if (contaAPagar.IdEmpresa == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) da empresa é obrigatório."));
                }
                else if (contaAPagar.IdEmpresa.Length > 10)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) da empresa deve conter no máximo 10 dígitos."));
                }
                else if (!contaAPagar.IdEmpresa.IsPositiveInt())
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) da empresa deve conter apenas números."));
                }
                else if (!empresas.ContainsKey(contaAPagar.IdEmpresa.ToInt()))
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Empresa {contaAPagar.IdEmpresa} não cadastrada ou não autorizada ao usuário."));
                }
                // idCnpjIsValido is true whenever a CNPJ was supplied. cnpjIsValido is true only
                // when it also passed the length test and ValidadorDeCnpj.
                var idCnpjIsValido = contaAPagar.Cnpj != null;
                var cnpjIsValido = false;
                if (idCnpjIsValido)
                {
                    if (contaAPagar.Cnpj.Length != 14)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O CNPJ deve conter 14 dígitos."));
                    }
                    else if (!ValidadorDeCnpj.Valida(contaAPagar.Cnpj))
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, "CNPJ inválido."));
                    }
                    else
                    {
                        cnpjIsValido = true;
                    }
                }
                var idCpfIsValido = contaAPagar.Cpf != null;
                var cpfIsValido = false;
                // When a CNPJ is supplied, the CPF is never checked or used, even if the CNPJ
                // itself fails. A bad CNPJ plus a good CPF therefore leaves the row with no
                // supplier.
                if (!idCnpjIsValido && idCpfIsValido) //CNPJ tem prioridade
                {
                    if (!contaAPagar.Cpf.IsPositiveInt())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O CPF deve conter apenas números."));
                    }
                    else if (contaAPagar.Cpf.Length != 11)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O CPF deve conter 11 dígitos."));
                    }
                    else if (!ValidadorDeCpf.Valida(contaAPagar.Cpf))
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, "CPF inválido."));
                    }
                    else
                    {
                        cpfIsValido = true;
                    }
                }
                // This message appears only when neither document was supplied. A present but
                // malformed document has already reported its own error above.
                if (!idCnpjIsValido && !idCpfIsValido)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "O CNPJ ou CPF é obrigatório."));
                }
                var idPaisIsValido = false;
                if (contaAPagar.Pais == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "O país é obrigatório."));
                }
                else if (contaAPagar.Pais.Length != 3)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O país deve conter 3 caracteres."));
                }
                else
                {
                    idPaisIsValido = true;
                }
                // The supplier lookup needs a 3-character country and a document that passed. Its
                // key is the country plus the CNPJ or CPF string, in the same shape as the lookup
                // built above. A match sets IdFornecedor, which adapta copies onto the business
                // object.
                if (idPaisIsValido)
                {
                    if (idCnpjIsValido && cnpjIsValido)
                    {
                        var key = new { Pais = contaAPagar.Pais, CnpjCpf = contaAPagar.Cnpj };
                        if (!clienteFornecedores.Contains(key))
                        {
                            AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Cnpj {contaAPagar.Pais} - {contaAPagar.Cnpj.FormataCnpjCpf()} não cadastrado."));
                        }
                        else
                        {
                            contaAPagar.IdFornecedor = clienteFornecedores[key].First().Id;
                        }
                    }
                    else if (idCpfIsValido && cpfIsValido)
                    {
                        var key = new { Pais = contaAPagar.Pais, CnpjCpf = contaAPagar.Cpf };
                        if (!clienteFornecedores.Contains(key))
                        {
                            AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Cnpj {contaAPagar.Pais} - {contaAPagar.Cpf.FormataCnpjCpf()} não cadastrado."));
                        }
                        else
                        {
                            contaAPagar.IdFornecedor = clienteFornecedores[key].First().Id;
                        }
                    }
                }
                // Emission date must parse and fall inside its window. The agricultural year
                // containing it must then exist, and its id is stored on the row view for adapta.
                if (contaAPagar.DataEmissao == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "A data de emissão é obrigatória."));
                }
                else
                {
                    // A result at or below DateTime.MinValue is treated as a failed parse.
                    var data = contaAPagar.DataEmissao.FormatAndParse();
                    if (data <= DateTime.MinValue)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, "Data de emissão inválida."));
                    }
                    else if (data <= dataMinima)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A data de emissão não deve ser inferior a {dataMinima:dd/MM/yyyy}."));
                    }
                    else if (data > dataMaxima)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A data de emissão não deve ser superior a {dataMaxima:dd/MM/yyyy}."));
                    }
                    else
                    {
                        var ano = repositorio.AnosAgricolas.ConsultaAno(data);
                        if (ano == null)
                        {
                            AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Ano não cadastrado."));
                        }
                        else
                        {
                            contaAPagar.IdAnoAgricola = ano.Id;
                        }
                    }
                }
                // The due date uses the wider window and is only range-checked here. adapta later
                // parses it again with the fixed pattern dd/MM/yyyy.
                if (contaAPagar.DataVencimento == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "A data de vencimento é obrigatória."));
                }
                else
                {
                    var data = contaAPagar.DataVencimento.FormatAndParse();
                    if (data <= DateTime.MinValue)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, "Data de vencimento inválida."));
                    }
                    else if (data <= dataMinimaVencimento)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A data de vencimento não deve ser inferior a {dataMinimaVencimento:dd/MM/yyyy}."));
                    }
                    else if (data > dataMaximaVencimento)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A data de vencimento não deve ser superior a {dataMaximaVencimento:dd/MM/yyyy}."));
                    }
                }
                if (contaAPagar.NumeroDocumento != null)
                {
                    if (contaAPagar.NumeroDocumento.Length > 50)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, "O número do documento deve conter no máximo 50 caracteres."));
                    }
                }
                if (contaAPagar.NumeroParcela != null)
                {
                    if (contaAPagar.NumeroParcela.Length > 10)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O número da parcela deve conter no máximo 10 caracteres."));
                    }
                }
                // Currency id: after the format checks, 0 and anything above 1 are rejected, so
                // only id 1 reaches the lookup in moedas.
                if (contaAPagar.IdMoeda == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) da moeda é obrigatório."));
                }
                else if (contaAPagar.IdMoeda.Length > 10)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) da moeda deve conter no máximo 10 dígitos."));
                }
                else if (!contaAPagar.IdMoeda.IsPositiveInt())
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) da moeda deve conter apenas números."));
                }
                else if (contaAPagar.IdMoeda.ToInt() == 0)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) da moeda deve ser maior que zero."));
                }
                else if (contaAPagar.IdMoeda.ToInt() > 1) // temporariamente não usadas outras moedas
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Sem suporte a outras moedas."));
                }
                else if (!moedas.ContainsKey(contaAPagar.IdMoeda.ToInt()))
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Moeda {contaAPagar.IdMoeda} não cadastrada."));
                }
                // contaAPagar.TaxaDeCambioInicial -- temporariamente não usado
                if (contaAPagar.TaxaDeCambioInicial != null)
                {
                    // Checked only for length, number format and sign; adapta does not copy this
                    // value to the business object.
                    if (contaAPagar.TaxaDeCambioInicial.Length > 17)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A taxa de câmbio inicial deve conter no máximo 17 dígitos."));
                    }
                    else if (!contaAPagar.TaxaDeCambioInicial.IsDecimal())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Taxa de câmbio inicial não numérica."));
                    }
                    else if (contaAPagar.TaxaDeCambioInicial.ToDecimal() < 0M)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A taxa de câmbio inicial não deve ser negativa."));
                    }
                }
                // Principal and total must be above zero, while provisioned interest may be zero.
                // Each accepted value is added to its running sum. A blank field adds no message
                // and leaves its flag false, which skips the cross-check below for that row.
                var valorPrincipalIsValido = false;
                if (contaAPagar.ValorPrincipal != null)
                {
                    if (contaAPagar.ValorPrincipal.Length > 17)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor principal deve conter no máximo 17 dígitos."));
                    }
                    else if (!contaAPagar.ValorPrincipal.IsDecimal())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Valor principal não numérico."));
                    }
                    else if (contaAPagar.ValorPrincipal.ToDecimal() <= 0M)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor principal deve ser maior que zero."));
                    }
                    else
                    {
                        valorPrincipalIsValido = true;
                        sumarioValorPrincipal += contaAPagar.ValorPrincipal.ToDecimal();
                    }
                }
                var valorTotalIsValido = false;
                if (contaAPagar.ValorTotal != null)
                {
                    if (contaAPagar.ValorTotal.Length > 17)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor total deve conter no máximo 17 dígitos."));
                    }
                    else if (!contaAPagar.ValorTotal.IsDecimal())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Valor total não numérico."));
                    }
                    else if (contaAPagar.ValorTotal.ToDecimal() <= 0M)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor total deve ser maior que zero."));
                    }
                    else
                    {
                        valorTotalIsValido = true;
                        sumarioValorTotal += contaAPagar.ValorTotal.ToDecimal();
                    }
                }
                var valorDosJurosProvisionadosIsValido = false;
                if (contaAPagar.ValorDosJurosProvisionados != null)
                {
                    if (contaAPagar.ValorDosJurosProvisionados.Length > 17)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor dos juros provisionados deve conter no máximo 17 dígitos."));
                    }
                    else if (!contaAPagar.ValorDosJurosProvisionados.IsDecimal())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Valor dos juros provisionados não numérico."));
                    }
                    else if (contaAPagar.ValorDosJurosProvisionados.ToDecimal() < 0M)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor dos juros provisionados não deve ser negativo."));
                    }
                    else
                    {
                        valorDosJurosProvisionadosIsValido = true;
                        sumarioValorDosJurosProvisionados += contaAPagar.ValorDosJurosProvisionados.ToDecimal();
                    }
                }
                // Cross-check only when all three values were accepted. Example: principal 100.00
                // and interest 2.50 require a total of 102.50, and a declared total of 102.49 adds
                // the mismatch message. The comparison is exact decimal equality.
                if (valorPrincipalIsValido && valorDosJurosProvisionadosIsValido && valorTotalIsValido)
                {
                    var valorPrincipal = contaAPagar.ValorPrincipal.ToDecimal();
                    var valorDosJurosProvisionados = contaAPagar.ValorDosJurosProvisionados.ToDecimal();
                    var valorTotal = contaAPagar.ValorTotal.ToDecimal();
                    if (valorPrincipal + valorDosJurosProvisionados != valorTotal)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Valor total informado não confere com o calculado."));
                    }
                }
                // Optional for payables; when present it must be one of FormasDeCobranca.Opcoes.
                if (contaAPagar.FormaDeCobranca != null)
                {
                    if (!Constants.Constants.FormasDeCobranca.Opcoes.Contains(contaAPagar.FormaDeCobranca))
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, "Forma de cobrança [" + contaAPagar.FormaDeCobranca + "] desconhecida!"));
                    }
                }
                // When present, the barcode must pass the IsPositiveInt check and be exactly 44
                // characters long.
                if (contaAPagar.CodigoDeBarras != null)
                {
                    if (!contaAPagar.CodigoDeBarras.IsPositiveInt())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O código de barras deve conter apenas números."));
                    }
                    else if (contaAPagar.CodigoDeBarras.Length != 44)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O código de barras deve conter 44 dígitos."));
                    }
                }
                if (contaAPagar.Observacoes != null)
                {
                    if (contaAPagar.Observacoes.Length > 150)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"As observações devem conter no máximo 150 caractes."));
                    }
                }
                // Inclusion must not find the origin id among the loaded titles. Alteration and
                // exclusion must find it, and a title with any payment is refused. Only the
                // accepted case links the existing business object, which AlteraContasAPagar,
                // ContabilizaContasAPagar and IdsDeContasAPagarAExcluir read later.
                if (operacaoIsValida && idOrigemIsValido)
                {
                    switch (contaAPagar.Operacao)
                    {
                        case Constants.Constants.OperacoesInclusaoAlteracaoExclusao.INCLUSAO:
                            if (contasAPagar.ContainsKey(contaAPagar.IdOrigem.ToInt()))
                            {
                                AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A conta a pagar com id {contaAPagar.IdOrigem.ToInt()} JÁ consta no sistema."));
                            }
                            break;
                        case Constants.Constants.OperacoesInclusaoAlteracaoExclusao.ALTERACAO:
                        case Constants.Constants.OperacoesInclusaoAlteracaoExclusao.EXCLUSAO:
                            if (!contasAPagar.ContainsKey(contaAPagar.IdOrigem.ToInt()))
                            {
                                AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A conta a pagar com id {contaAPagar.IdOrigem.ToInt()} NÃO consta no sistema."));
                            }
                            else if ((contasAPagar[contaAPagar.IdOrigem.ToInt()].Pagamentos.Any()))
                            {
                                AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Operação não permitida para títulos já pagos."));
                            }
                            else
                            {
                                contaAPagar.ContaAPagarBO = contasAPagar[contaAPagar.IdOrigem.ToInt()];
                            }
                            break;
                    }
                }
            }
            // The batch-level checks run once, after all rows. The row count covers every item,
            // including rows with errors, while the sums cover only accepted values. For example,
            // two rows with principals 100 and 200 need a declared principal of 300. A missing
            // summary field reads as 0.
            var sumario = new SumarioDeContasAPagar(Sumario);
            if (Itens.Count != sumario.NumeroDeRegistros)
            {
                AdicionaErro(new Erro(++sequencia, null, $"Número de registros diferente do declarado."));
            }
            if (sumarioValorPrincipal != sumario.ValorPrincipal)
            {
                AdicionaErro(new Erro(++sequencia, null, $"Soma do valor principal diferente do declarado."));
            }
            if (sumarioValorTotal != sumario.ValorTotal)
            {
                AdicionaErro(new Erro(++sequencia, null, $"Soma do valor total diferente do declarado."));
            }
            if (sumarioValorDosJurosProvisionados != sumario.ValorDosJurosProvisionados)
            {
                AdicionaErro(new Erro(++sequencia, null, $"Soma do valor dos juros provionados diferente do declarado."));
            }
        }

        /// <summary>
        /// Same flow as ValidaContasAPagar, for receivable titles: it fills IdCliente,
        /// IdAnoAgricola and the linked ContaAReceberBO on the row views. It tracks five amounts
        /// plus the total, and refuses alteration or exclusion of titles that already have
        /// receipts.
        /// </summary>
        public void ValidaContasAReceber()
        {
            var sequencia = 0;
            var dataMinima = DateTime.Today.AddYears(-10);
            var dataMaxima = DateTime.Today;
            var dataMinimaVencimento = DateTime.Today.AddYears(-10);
            var dataMaximaVencimento = DateTime.Today.AddYears(+20);
            var empresas = repositorio.Empresas.ListaEmpresasPermitidas().ToDictionary(e => e.Id);
            var moedas = repositorio.Moedas.ListaMoedas().ToDictionary(m => m.Id);
            var clienteFornecedores = repositorio.ClientesFornecedores.ListaClientesFornecedores().ToLookup(c => new { Pais = c.CodigoIsoDoPais, CnpjCpf = c.CnpjCpf });
            var sumarioValorPrincipal = default(decimal);
            var sumarioValorDosJurosAReceber = default(decimal);
            var sumarioValorDaMultaAReceber = default(decimal);
            var sumarioValorDeOutrosAcrescimosAReceber = default(decimal);
            var sumarioValorDosDescontosAAplicar = default(decimal);
            var sumarioValorTotal = default(decimal);
            // Bounds the repository query by the smallest and largest positive origin id in the
            // file, giving 0 and 0 when there is none.
            var ids = Itens.Where(i => i.ContaAPagar.IdOrigem.ToInt() > 0).Select(i => i.ContaAPagar.IdOrigem.ToInt()).Distinct().ToList();
            var idInicial = ids.DefaultIfEmpty().Min();
            var idFinal = ids.DefaultIfEmpty().Max();
            // Existing integration receivables for this unit within that range, keyed by origin
            // id. The unit must be set, and origin ids must be unique in the result, or this line
            // throws.
            var contasAReceber = repositorio.ContasAReceber.ListaContasAReceberPorOrigem(IdUnidadeDeNegocio.Value, Constants.Constants.OrigensDeCadastros.Integracao, idInicial, idFinal).ToDictionary(c => c.IdOrigem.Value);
            repositorio.Associa(contasAReceber.Values);
            foreach (var item in Itens)
            {
                var contaAReceber = item.ContaAReceber;
                var operacaoIsValida = false;
                if (contaAReceber.Operacao == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "A operação é obrigatória!"));
                }
                else if (!Constants.Constants.OperacoesInclusaoAlteracaoExclusao.operacoes.Contains(contaAReceber.Operacao))
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "Operação [" + contaAReceber.Operacao + "] desconhecida!"));
                }
                else
                {
                    operacaoIsValida = true;
                }
                // Only a valid origin id lets the operation check at the end of the row run; the
                // format rules match those for payables.
                var idOrigemIsValido = false;
                if (contaAReceber.IdOrigem == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) do título é obrigatório."));
                }
                else if (contaAReceber.IdOrigem.Length > 10)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) do título deve conter no máximo 10 dígitos."));
                }
                else if (!contaAReceber.IdOrigem.IsPositiveInt())
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) do título deve conter apenas números."));
                }
                else
                {
                    idOrigemIsValido = true;
                }
                if (contaAReceber.IdEmpresa == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) da empresa é obrigatório."));
                }
                else if (contaAReceber.IdEmpresa.Length > 10)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) da empresa deve conter no máximo 10 dígitos."));
                }
                else if (!contaAReceber.IdEmpresa.IsPositiveInt())
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) da empresa deve conter apenas números."));
                }
                else if (!empresas.ContainsKey(contaAReceber.IdEmpresa.ToInt()))
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Empresa {contaAReceber.IdEmpresa} não cadastrada ou não autorizada ao usuário."));
                }
                // Same document rule as for payables: a supplied CNPJ takes the place of the CPF,
                // and a matched client sets IdCliente for adapta.
                var idCnpjIsValido = contaAReceber.Cnpj != null;
                var cnpjIsValido = false;
                if (idCnpjIsValido)
                {
                    if (contaAReceber.Cnpj.Length != 14)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O CNPJ deve conter 14 dígitos."));
                    }
                    else if (!ValidadorDeCnpj.Valida(contaAReceber.Cnpj))
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, "CNPJ inválido."));
                    }
                    else
                    {
                        cnpjIsValido = true;
                    }
                }
                var idCpfIsValido = contaAReceber.Cpf != null;
                var cpfIsValido = false;
                if (!idCnpjIsValido && idCpfIsValido) //CNPJ tem prioridade
                {
                    if (!contaAReceber.Cpf.IsPositiveInt())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O CPF deve conter apenas números."));
                    }
                    else if (contaAReceber.Cpf.Length != 11)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O CPF deve conter 11 dígitos."));
                    }
                    else if (!ValidadorDeCpf.Valida(contaAReceber.Cpf))
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, "CPF inválido."));
                    }
                    else
                    {
                        cpfIsValido = true;
                    }
                }
                if (!idCnpjIsValido && !idCpfIsValido)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "O CNPJ ou CPF é obrigatório."));
                }
                var idPaisIsValido = false;
                if (contaAReceber.Pais == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "O país é obrigatório."));
                }
                else if (contaAReceber.Pais.Length != 3)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O país deve conter 3 caracteres."));
                }
                else
                {
                    idPaisIsValido = true;
                }
                // The client is looked up by country plus the document that passed, in the same
                // key shape as the lookup above.
                if (idPaisIsValido)
                {
                    if (idCnpjIsValido && cnpjIsValido)
                    {
                        var key = new { Pais = contaAReceber.Pais, CnpjCpf = contaAReceber.Cnpj };
                        if (!clienteFornecedores.Contains(key))
                        {
                            AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Cnpj {contaAReceber.Pais} - {contaAReceber.Cnpj.FormataCnpjCpf()} não cadastrado."));
                        }
                        else
                        {
                            contaAReceber.IdCliente = clienteFornecedores[key].First().Id;
                        }
                    }
                    else if (idCpfIsValido && cpfIsValido)
                    {
                        var key = new { Pais = contaAReceber.Pais, CnpjCpf = contaAReceber.Cpf };
                        if (!clienteFornecedores.Contains(key))
                        {
                            AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Cnpj {contaAReceber.Pais} - {contaAReceber.Cpf.FormataCnpjCpf()} não cadastrado."));
                        }
                        else
                        {
                            contaAReceber.IdCliente = clienteFornecedores[key].First().Id;
                        }
                    }
                }
                // Emission date must parse and fall inside the ten-year window. The agricultural
                // year containing it is then stored on the row view.
                if (contaAReceber.DataEmissao == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "A data de emissão é obrigatória."));
                }
                else
                {
                    var data = contaAReceber.DataEmissao.FormatAndParse();
                    if (data <= DateTime.MinValue)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, "Data de emissão inválida."));
                    }
                    else if (data <= dataMinima)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A data de emissão não deve ser inferior a {dataMinima:dd/MM/yyyy}."));
                    }
                    else if (data > dataMaxima)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A data de emissão não deve ser superior a {dataMaxima:dd/MM/yyyy}."));
                    }
                    else
                    {
                        var ano = repositorio.AnosAgricolas.ConsultaAno(data);
                        if (ano == null)
                        {
                            AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Ano não cadastrado."));
                        }
                        else
                        {
                            contaAReceber.IdAnoAgricola = ano.Id;
                        }
                    }
                }
                // The due date is only range-checked here; adapta parses it again with dd/MM/yyyy.
                if (contaAReceber.DataVencimento == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, "A data de vencimento é obrigatória."));
                }
                else
                {
                    var data = contaAReceber.DataVencimento.FormatAndParse();
                    if (data <= DateTime.MinValue)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, "Data de vencimento inválida."));
                    }
                    else if (data <= dataMinimaVencimento)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A data de vencimento não deve ser inferior a {dataMinimaVencimento:dd/MM/yyyy}."));
                    }
                    else if (data > dataMaximaVencimento)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A data de vencimento não deve ser superior a {dataMaximaVencimento:dd/MM/yyyy}."));
                    }
                }
                if (contaAReceber.NumeroDocumento != null)
                {
                    if (contaAReceber.NumeroDocumento.Length > 50)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, "O número do documento deve conter no máximo 50 caracteres."));
                    }
                }
                if (contaAReceber.NumeroParcela != null)
                {
                    if (contaAReceber.NumeroParcela.Length > 10)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O número da parcela deve conter no máximo 10 caracteres."));
                    }
                }
                // As for payables, only currency id 1 can pass, and only if it exists in moedas.
                if (contaAReceber.IdMoeda == null)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) da moeda é obrigatório."));
                }
                else if (contaAReceber.IdMoeda.Length > 10)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) da moeda deve conter no máximo 10 dígitos."));
                }
                else if (!contaAReceber.IdMoeda.IsPositiveInt())
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) da moeda deve conter apenas números."));
                }
                else if (contaAReceber.IdMoeda.ToInt() == 0)
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O identificador (id) da moeda deve ser maior que zero."));
                }
                else if (contaAReceber.IdMoeda.ToInt() > 1) // temporariamente não usadas outras moedas
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Sem suporte a outras moedas."));
                }
                else if (!moedas.ContainsKey(contaAReceber.IdMoeda.ToInt()))
                {
                    AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Moeda {contaAReceber.IdMoeda} não cadastrada."));
                }
                // contaAReceber.TaxaDeCambioInicial -- temporariamente não usado
                if (contaAReceber.TaxaDeCambioInicial != null)
                {
                    if (contaAReceber.TaxaDeCambioInicial.Length > 17)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A taxa de câmbio inicial deve conter no máximo 17 dígitos."));
                    }
                    else if (!contaAReceber.TaxaDeCambioInicial.IsDecimal())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Taxa de câmbio inicial não numérica."));
                    }
                    else if (contaAReceber.TaxaDeCambioInicial.ToDecimal() < 0M)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A taxa de câmbio inicial não deve ser negativa."));
                    }
                }
                // Principal and total must be above zero. Interest, fine, other additions and
                // discounts may be zero but not negative. Each accepted value is added to its own
                // running sum, and a blank field adds no message but leaves its flag false.
                var valorPrincipalIsValido = false;
                if (contaAReceber.ValorPrincipal != null)
                {
                    if (contaAReceber.ValorPrincipal.Length > 17)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor principal deve conter no máximo 17 dígitos."));
                    }
                    else if (!contaAReceber.ValorPrincipal.IsDecimal())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Valor principal não numérico."));
                    }
                    else if (contaAReceber.ValorPrincipal.ToDecimal() <= 0M)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor principal deve ser maior que zero."));
                    }
                    else
                    {
                        sumarioValorPrincipal += contaAReceber.ValorPrincipal.ToDecimal();
                        valorPrincipalIsValido = true;
                    }
                }
                var valorDosJurosAReceberIsValido = false;
                if (contaAReceber.ValorDosJurosAReceber != null)
                {
                    if (contaAReceber.ValorDosJurosAReceber.Length > 17)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor dos juros a receber deve conter no máximo 17 dígitos."));
                    }
                    else if (!contaAReceber.ValorDosJurosAReceber.IsDecimal())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Valor dos juros a receber não numérico."));
                    }
                    else if (contaAReceber.ValorDosJurosAReceber.ToDecimal() < 0M)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor dos juros a receber deve ser maior ou igual a zero."));
                    }
                    else
                    {
                        sumarioValorDosJurosAReceber += contaAReceber.ValorDosJurosAReceber.ToDecimal();
                        valorDosJurosAReceberIsValido = true;
                    }
                }
                var valorDaMultaAReceberIsValido = false;
                if (contaAReceber.ValorDaMultaAReceber != null)
                {
                    if (contaAReceber.ValorDaMultaAReceber.Length > 17)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor da multa a receber deve conter no máximo 17 dígitos."));
                    }
                    else if (!contaAReceber.ValorDaMultaAReceber.IsDecimal())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Valor da multa a receber não numérico."));
                    }
                    else if (contaAReceber.ValorDaMultaAReceber.ToDecimal() < 0M)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor da multa a receber deve ser maior ou igual a zero."));
                    }
                    else
                    {
                        sumarioValorDaMultaAReceber += contaAReceber.ValorDaMultaAReceber.ToDecimal();
                        valorDaMultaAReceberIsValido = true;
                    }
                }
                var valorDeOutrosAcrescimosAReceberIsValido = false;
                if (contaAReceber.ValorDeOutrosAcrescimosAReceber != null)
                {
                    if (contaAReceber.ValorDeOutrosAcrescimosAReceber.Length > 17)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor de outros acréscimos a receber deve conter no máximo 17 dígitos."));
                    }
                    else if (!contaAReceber.ValorDeOutrosAcrescimosAReceber.IsDecimal())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Valor de outros acréscimos a receber não numérico."));
                    }
                    else if (contaAReceber.ValorDeOutrosAcrescimosAReceber.ToDecimal() < 0M)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor de outros acréscimos a receber deve ser maior ou igual a zero."));
                    }
                    else
                    {
                        sumarioValorDeOutrosAcrescimosAReceber += contaAReceber.ValorDeOutrosAcrescimosAReceber.ToDecimal();
                        valorDeOutrosAcrescimosAReceberIsValido = true;
                    }
                }
                var valorDosDescontosAAplicarIsValido = false;
                if (contaAReceber.ValorDosDescontosAAplicar != null)
                {
                    if (contaAReceber.ValorDosDescontosAAplicar.Length > 17)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor dos descontos a aplicar deve conter no máximo 17 dígitos."));
                    }
                    else if (!contaAReceber.ValorDosDescontosAAplicar.IsDecimal())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Valor dos descontos a aplicar não numérico."));
                    }
                    else if (contaAReceber.ValorDosDescontosAAplicar.ToDecimal() < 0M)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor dos descontos a aplicar deve ser maior ou igual a zero."));
                    }
                    else
                    {
                        sumarioValorDosDescontosAAplicar += contaAReceber.ValorDosDescontosAAplicar.ToDecimal();
                        valorDosDescontosAAplicarIsValido = true;
                    }
                }
                var valorTotalIsValido = false;
                if (contaAReceber.ValorTotal != null)
                {
                    if (contaAReceber.ValorTotal.Length > 17)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor total deve conter no máximo 17 dígitos."));
                    }
                    else if (!contaAReceber.ValorTotal.IsDecimal())
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Valor total não numérico."));
                    }
                    else if (contaAReceber.ValorTotal.ToDecimal() <= 0M)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"O valor total deve ser maior que zero."));
                    }
                    else
                    {
                        sumarioValorTotal += contaAReceber.ValorTotal.ToDecimal();
                        valorTotalIsValido = true;
                    }
                }
                // All six values must be accepted before the formula is checked. Example:
                // principal 100, interest 2, fine 1, other additions 0.50 and discounts 3.50 give
                // 100 + 2 + 1 + 0.50 − 3.50 = 100, so the declared total must be exactly 100.
                if (valorPrincipalIsValido && valorDosJurosAReceberIsValido && valorDaMultaAReceberIsValido && valorDeOutrosAcrescimosAReceberIsValido && valorDosDescontosAAplicarIsValido && valorTotalIsValido)
                {
                    var valorPrincipal = contaAReceber.ValorPrincipal.ToDecimal();
                    var valorDosJurosAReceber = contaAReceber.ValorDosJurosAReceber.ToDecimal();
                    var valorDaMultaAReceber = contaAReceber.ValorDaMultaAReceber.ToDecimal();
                    var valorDeOutrosAcrescimosAReceber = contaAReceber.ValorDeOutrosAcrescimosAReceber.ToDecimal();
                    var valorDosDescontosAAplicar = contaAReceber.ValorDosDescontosAAplicar.ToDecimal();
                    var valorTotal = contaAReceber.ValorTotal.ToDecimal();
                    if (valorPrincipal + valorDosJurosAReceber + valorDaMultaAReceber + valorDeOutrosAcrescimosAReceber - valorDosDescontosAAplicar != valorTotal)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Valor total informado não confere com o calculado."));
                    }
                }
                // Observations may have at most 150 characters after trimming.
                if (contaAReceber.Observacoes != null)
                {
                    if (contaAReceber.Observacoes.Length > 150)
                    {
                        AdicionaErro(new Erro(++sequencia, item.Sequencia, $"As observações devem conter no máximo 150 caractes."));
                    }
                }
                // Same existence rules as for payables, except that any recorded receipt blocks
                // alteration or exclusion.
                if (operacaoIsValida && idOrigemIsValido)
                {
                    switch (contaAReceber.Operacao)
                    {
                        case Constants.Constants.OperacoesInclusaoAlteracaoExclusao.INCLUSAO:
                            if (contasAReceber.ContainsKey(contaAReceber.IdOrigem.ToInt()))
                            {
                                AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A conta a receber com id {contaAReceber.IdOrigem.ToInt()} JÁ consta no sistema."));
                            }
                            break;
                        case Constants.Constants.OperacoesInclusaoAlteracaoExclusao.ALTERACAO:
                        case Constants.Constants.OperacoesInclusaoAlteracaoExclusao.EXCLUSAO:
                            if (!contasAReceber.ContainsKey(contaAReceber.IdOrigem.ToInt()))
                            {
                                AdicionaErro(new Erro(++sequencia, item.Sequencia, $"A conta a receber com id {contaAReceber.IdOrigem.ToInt()} NÃO consta no sistema."));
                            }
                            else if ((contasAReceber[contaAReceber.IdOrigem.ToInt()].Recebimentos.Any()))
                            {
                                AdicionaErro(new Erro(++sequencia, item.Sequencia, $"Operação não permitida para títulos já recebidos."));
                            }
                            else
                            {
                                contaAReceber.ContaAReceberBO = contasAReceber[contaAReceber.IdOrigem.ToInt()];
                            }
                            break;
                    }
                }
            }
            // Batch-level checks: the row count against all items, then each of the six sums
            // against the values at positions 2 to 7 of the summary. Any missing position reads as
            // 0.
            var sumario = new SumarioDeContasAReceber(Sumario);
            if (Itens.Count != sumario.NumeroDeRegistros)
            {
                AdicionaErro(new Erro(++sequencia, null, $"Número de registros diferente do declarado."));
            }
            if (sumarioValorPrincipal != sumario.ValorPrincipal)
            {
                AdicionaErro(new Erro(++sequencia, null, $"Soma do valor principal diferente do declarado."));
            }
            if (sumarioValorDosJurosAReceber != sumario.ValorDosJurosAReceber)
            {
                AdicionaErro(new Erro(++sequencia, null, $"Soma do valor dos juros diferente do declarado."));
            }
            if (sumarioValorDaMultaAReceber != sumario.ValorDaMultaAReceber)
            {
                AdicionaErro(new Erro(++sequencia, null, $"Soma do valor da multa diferente do declarado."));
            }
            if (sumarioValorDeOutrosAcrescimosAReceber != sumario.ValorDeOutrosAcrescimosAReceber)
            {
                AdicionaErro(new Erro(++sequencia, null, $"Soma do valor de outros acréscimos diferente do declarado."));
            }
            if (sumarioValorDosDescontosAAplicar != sumario.ValorDosDescontosAAplicar)
            {
                AdicionaErro(new Erro(++sequencia, null, $"Soma do valor dos descontos diferente do declarado."));
            }
            if (sumarioValorTotal != sumario.ValorTotal)
            {
                AdicionaErro(new Erro(++sequencia, null, $"Soma do valor total diferente do declarado."));
            }
        }

        /// <summary>
        /// Builds new client/supplier business objects for inclusion rows only. Both configured
        /// ledger accounts are fetched first, and a missing one throws before any row is processed,
        /// so a configuration problem produces no partial list. The objects are returned without
        /// being saved.
        /// </summary>
        public List<ClienteFornecedorBO> CriaClientesFornecedores()
        {
            var clienteFornecedores = new List<ClienteFornecedorBO>();
            var contaCliente = repositorio.ContasContabeis.ConsultaContaParametrizada(Constants.Constants.ParametrosDeSistema.CONTA_CONTABIL_CLIENTES_MELMELIX);
            if (contaCliente == null)
            {
                throw new Exception($"Conta contábil de clientes não parametrizada!");
            }
            var contaFornecedor = repositorio.ContasContabeis.ConsultaContaParametrizada(Constants.Constants.ParametrosDeSistema.CONTA_CONTABIL_FORNECEDORES_MELMELIX);
            if (contaFornecedor == null)
            {
                throw new Exception($"Conta contábil de fornecedores não parametrizada!");
            }
            foreach (var clienteFornecedor in Itens.Select(i => i.ClienteFornecedor))
            {
                if (clienteFornecedor.Operacao == Constants.Constants.OperacoesInclusaoAlteracaoExclusao.INCLUSAO)
                {
                    var clienteFornecedorBO = new ClienteFornecedorBO();
                    adapta(clienteFornecedor, clienteFornecedorBO);
                    // A flag of "1" assigns the configured account, and any other value leaves
                    // that account id null. For example, IsCliente "1" with IsFornecedor "0" gives
                    // a client account and no supplier account.
                    clienteFornecedorBO.IdContaCliente = (clienteFornecedor.IsCliente == "1") ? contaCliente.Id : default(int?);
                    clienteFornecedorBO.IdContaFornecedor = (clienteFornecedor.IsFornecedor == "1") ? contaFornecedor.Id : default(int?);
                    clienteFornecedores.Add(clienteFornecedorBO);
                }
            }
            return clienteFornecedores;
        }

        /// <summary>
        /// Updates existing records for alteration rows, found through the Id that
        /// ValidaClientesFornecedores stored on the row view. A row whose Id is not among the
        /// loaded records throws and stops the whole method. That includes an Id left at 0 because
        /// validation was skipped or failed.
        /// </summary>
        public List<ClienteFornecedorBO> AlteraClientesFornecedores()
        {
            var clienteFornecedores = new List<ClienteFornecedorBO>();
            var clienteFornecedoresExistentes = repositorio.ClientesFornecedores.ListaClientesFornecedores().ToDictionary(c => c.Id);
            foreach (var clienteFornecedor in Itens.Select(i => i.ClienteFornecedor))
            {
                if (clienteFornecedor.Operacao == Constants.Constants.OperacoesInclusaoAlteracaoExclusao.ALTERACAO)
                {
                    // The loaded business object itself is changed by adapta and returned, so its
                    // Id and any field adapta does not write keep their stored values.
                    var clienteFornecedorBO = clienteFornecedoresExistentes.TryGetValue(clienteFornecedor.Id, out var existente) ? existente : null;
                    if (clienteFornecedorBO == null)
                    {
                        throw new Exception($"Cliente/fornecedor {clienteFornecedor.Id} não encontrado!");
                    }
                    adapta(clienteFornecedor, clienteFornecedorBO);
                    clienteFornecedores.Add(clienteFornecedorBO);
                }
            }
            return clienteFornecedores;
        }

        /// <summary>
        /// Creates one new payable business object per inclusion row and stores it on the row view
        /// before returning. ContabilizaContasAPagar reaches these objects only through that link,
        /// so it has to run after this method.
        /// </summary>
        public List<ContaAPagarBO> CriaContaAPagar()
        {
            var contasAPagar = new List<ContaAPagarBO>();
            foreach (var contaAPagar in Itens.Select(i => i.ContaAPagar).Where(i => i.IsInclusao))
            {
                var contaAPagarBO = new ContaAPagarBO();
                contaAPagar.ContaAPagarBO = contaAPagarBO;
                adapta(contaAPagar, contaAPagarBO);
                contaAPagarBO.IdUnidadeDeNegocio = IdUnidadeDeNegocio;
                contasAPagar.Add(contaAPagarBO);
            }
            return contasAPagar;
        }

        /// <summary>
        /// Writes the row values onto the existing business object that ValidaContasAPagar linked.
        /// An alteration row left unlinked throws. The business unit is replaced with the batch's
        /// unit.
        /// </summary>
        public List<ContaAPagarBO> AlteraContasAPagar()
        {
            var contasAPagar = new List<ContaAPagarBO>();
            foreach (var contaAPagar in Itens.Select(i => i.ContaAPagar).Where(i => i.IsAlteracao))
            {
                var contaAPagarBO = contaAPagar.ContaAPagarBO;
                if (contaAPagarBO == null)
                {
                    throw new Exception($"Conta a pagar {contaAPagar.IdOrigem} não encontrada!");
                }
                adapta(contaAPagar, contaAPagarBO);
                contaAPagarBO.IdUnidadeDeNegocio = IdUnidadeDeNegocio;
                contasAPagar.Add(contaAPagarBO);
            }
            return contasAPagar;
        }

        /// <summary>
        /// Builds entries for inclusion and alteration payables. Each title gets a principal entry,
        /// plus an interest-provision entry when provisioned interest is above zero. Every such row
        /// must already carry its business object, from CriaContaAPagar or ValidaContasAPagar.
        /// Existing principal entries are found by title id so their id can be reused. Existing
        /// interest provisions for these titles are deleted through the repository before the new
        /// ones are returned.
        /// </summary>
        public List<LancamentoContabilBO> ContabilizaContasAPagar()
        {
            var lancamentos = new List<LancamentoContabilBO>();
            // A deferred LINQ query. It is evaluated again by the id list below and by the
            // foreach, each time reading the current ContaAPagarBO of every row.
            var contasAPagar = Itens.Where(i => i.ContaAPagar.Operacao == Constants.Constants.OperacoesInclusaoAlteracaoExclusao.INCLUSAO || i.ContaAPagar.Operacao == Constants.Constants.OperacoesInclusaoAlteracaoExclusao.ALTERACAO).Select(i => i.ContaAPagar.ContaAPagarBO);
            // Only titles with an id above 0 can already have entries. Titles still at 0 are left
            // out of both the entry lookup and the deletion.
            var idsDasContasAPagar = contasAPagar.Where(c => c.Id > 0).Select(c => c.Id).Distinct().ToList();
            // Existing principal entries keyed by the title they belong to. ToDictionary throws if
            // one title has two such entries.
            var lancamentosExistentes = repositorio.LancamentosContabeis.Lista("ContasAPagar", idsDasContasAPagar).ToDictionary(l => l.IdOrigem);
            // Principal entry: debit on the batch account and credit on the supplier's ledger
            // account, both for the principal. A supplier without a supplier account gets account
            // id 0 through GetValueOrDefault. idLancamentoAtual is the existing entry's id, or 0
            // for a new entry.
            Func<ContaAPagarBO, string, int, LancamentoContabilBO> contabilizaValorPrincipal = (contaAPagar, numeroDocumento, idLancamentoAtual) =>
            {
                var lancamento = new LancamentoContabilBO()
                {
                    DataReferencia = contaAPagar.DataEmissao,
                    Historico = $@"CONTA A PAGAR A {contaAPagar.Fornecedor.Nome} {numeroDocumento}VENCIMENTO {contaAPagar.DataVencimento:dd/MM/yyyy}",
                    Id = idLancamentoAtual,
                    IdAnoAgricola = contaAPagar.IdAnoAgricola,
                    IdEmpresa = contaAPagar.IdEmpresa,
                    IdOrigem = contaAPagar.Id,
                    IsTransferenciaDeSaldo = true,
                    NumeroDocumento = contaAPagar.NumeroDocumento,
                    Origem = "ContasAPagar",
                    Repositorio = repositorio,
                    Valor = contaAPagar.ValorPrincipal,
                };
                var partidaValoresPagos = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = IdContaContabil,
                    ValorDebito = contaAPagar.ValorPrincipal
                };
                var partidaRepasse = new LancamentoContabilBO.Partida()
                {
                    IdClienteFornecedor = contaAPagar.IdFornecedor,
                    IdContaContabil = contaAPagar.Fornecedor.IdContaFornecedor.GetValueOrDefault(),
                    ValorCredito = contaAPagar.ValorPrincipal
                };
                lancamento.AdicionaPartida(partidaValoresPagos);
                lancamento.AdicionaPartida(partidaRepasse);
                return lancamento;
            };
            // Interest-provision entry with its own origin constant and no reused id, because
            // previous provisions for these titles are deleted first. It debits the batch account
            // and credits the supplier account for the provisioned interest, carrying the
            // formatted document text as its document number.
            Func<ContaAPagarBO, string, LancamentoContabilBO> contabilizaProvisaoDeJuros = (contaAPagar, numeroDocumento) =>
            {
                var lancamento = new LancamentoContabilBO()
                {
                    Origem = Constants.Constants.Origem.ProvisaoDeJuros,
                    IdOrigem = contaAPagar.Id,
                    DataReferencia = contaAPagar.DataEmissao.Value,
                    Historico = $"PROVISÃO DE JUROS A PAGAR A {contaAPagar.Fornecedor.Nome} VENCIMENTO {contaAPagar.DataVencimento:dd/MM/yyyy}",
                    IdAnoAgricola = contaAPagar.IdAnoAgricola,
                    IdEmpresa = contaAPagar.IdEmpresa,
                    NumeroDocumento = numeroDocumento,
                    IsTransferenciaDeSaldo = true,
                    Repositorio = repositorio,
                    Valor = contaAPagar.ValorDosJurosProvisionados,
                };
                var partidaDebito = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = IdContaContabil,
                    ValorDebito = contaAPagar.ValorDosJurosProvisionados
                };
                var partidaCredito = new LancamentoContabilBO.Partida
                {
                    ValorCredito = contaAPagar.ValorDosJurosProvisionados,
                    IdContaContabil = contaAPagar.Fornecedor.IdContaFornecedor.GetValueOrDefault(),
                    IdClienteFornecedor = contaAPagar.IdFornecedor,
                };
                lancamento.AdicionaPartida(partidaDebito);
                lancamento.AdicionaPartida(partidaCredito);
                return lancamento;
            };
            // a provisão do período é recalculada sempre, sem verificar se está contabilizada, e nem o estado do título!
            repositorio.LancamentosContabeis.Exclui(Constants.Constants.Origem.ProvisaoDeJuros, idsDasContasAPagar);
            // contabiliza os títulos
            foreach (var contaAPagar in contasAPagar) // já filtrados antes
            {
                // An existing entry is reused only for a saved title that has one; any other title
                // gets a new entry with id 0.
                var lancamentoExistente = (contaAPagar.Id == 0 || !lancamentosExistentes.ContainsKey(contaAPagar.Id)) ? null : lancamentosExistentes[contaAPagar.Id];
                // The trailing space keeps the history readable: with document number 123 it reads
                // "... DOC.123 VENCIMENTO ...", and without one it reads "... VENCIMENTO ..." with
                // no doubled space.
                var numeroDocumento = String.IsNullOrWhiteSpace(contaAPagar.NumeroDocumento) ? String.Empty : "DOC." + contaAPagar.NumeroDocumento + " ";
                var idLancamentoAtual = (lancamentoExistente == null) ? 0 : lancamentoExistente.Id;
                var lancamentoDoValorPrincipal = contabilizaValorPrincipal(contaAPagar, numeroDocumento, idLancamentoAtual);
                lancamentos.Add(lancamentoDoValorPrincipal);
                // Zero interest creates no provision entry. Since earlier provisions were already
                // deleted, that title ends up with none.
                if (contaAPagar.ValorDosJurosProvisionados > 0M)
                {
                    var lancamentoDaProvisaoDejuros = contabilizaProvisaoDeJuros(contaAPagar, numeroDocumento);
                    lancamentos.Add(lancamentoDaProvisaoDejuros);
                }
            }
            return lancamentos;
        }

        /// <summary>
        /// Creates receivable business objects for inclusion rows and links each one onto its row
        /// view. The protest settings are read from the object's Cliente after adapta has filled
        /// the client id and repository, so this order of assignments matters.
        /// </summary>
        public List<ContaAReceberBO> CriaContaAReceber()
        {
            var contasAReceber = new List<ContaAReceberBO>();
            foreach (var contaAReceber in Itens.Select(i => i.ContaAReceber).Where(i => i.IsInclusao))
            {
                var contaAReceberBO = new ContaAReceberBO();
                contaAReceber.ContaAReceberBO = contaAReceberBO;
                adapta(contaAReceber, contaAReceberBO);
                contaAReceberBO.IdUnidadeDeNegocio = IdUnidadeDeNegocio;
                contaAReceberBO.IsProtestar = contaAReceberBO.Cliente.IsProtestar;
                contaAReceberBO.DiasProtesto = contaAReceberBO.Cliente.DiasProtesto;
                contasAReceber.Add(contaAReceberBO);
            }
            return contasAReceber;
        }

        /// <summary>
        /// Same rules as AlteraContasAPagar. The protest settings are left as stored for
        /// alterations.
        /// </summary>
        public List<ContaAReceberBO> AlteraContasAReceber()
        {
            var contasAReceber = new List<ContaAReceberBO>();
            foreach (var contaAReceber in Itens.Select(i => i.ContaAReceber).Where(i => i.IsAlteracao))
            {
                var contaAReceberBO = contaAReceber.ContaAReceberBO;
                if (contaAReceberBO == null)
                {
                    throw new Exception($"Conta a receber {contaAReceber.IdOrigem} não encontrada!");
                }
                adapta(contaAReceber, contaAReceberBO);
                contaAReceberBO.IdUnidadeDeNegocio = IdUnidadeDeNegocio;
                contasAReceber.Add(contaAReceberBO);
            }
            return contasAReceber;
        }

        /// <summary>
        /// Builds one principal entry per inclusion or alteration receivable, reusing the id of an
        /// existing entry for the same title. Unlike payables, there is no interest provision and
        /// nothing is deleted.
        /// </summary>
        public List<LancamentoContabilBO> ContabilizaContasAReceber()
        {
            var lancamentos = new List<LancamentoContabilBO>();
            var contasAReceber = Itens.Where(i => i.ContaAReceber.IsInclusao || i.ContaAReceber.IsAlteracao).Select(i => i.ContaAReceber.ContaAReceberBO);
            var idsDasContasAReceber = contasAReceber.Where(c => c.Id > 0).Select(c => c.Id).Distinct().ToList();
            var lancamentosExistentes = repositorio.LancamentosContabeis.Lista("ContasAReceber", idsDasContasAReceber).ToDictionary(l => l.IdOrigem);
            // Debit on the client's ledger account and credit on the batch account, both for the
            // principal. A client without a client account gets account id 0.
            Func<ContaAReceberBO, string, int, LancamentoContabilBO> contabilizaValorPrincipal = (contaAReceber, numeroDocumento, idLancamentoAtual) =>
            {
                var lancamento = new LancamentoContabilBO()
                {
                    DataReferencia = contaAReceber.DataEmissao,
                    Historico = $@"CONTA A RECEBER DE {contaAReceber.Cliente.Nome} {numeroDocumento}VENCIMENTO {contaAReceber.DataVencimento:dd/MM/yyyy}",
                    Id = idLancamentoAtual,
                    IdAnoAgricola = contaAReceber.IdAnoAgricola,
                    IdEmpresa = contaAReceber.IdEmpresa,
                    IdOrigem = contaAReceber.Id,
                    IsTransferenciaDeSaldo = true,
                    NumeroDocumento = contaAReceber.NumeroDocumento,
                    Origem = "ContasAReceber",
                    Repositorio = repositorio,
                    Valor = contaAReceber.ValorPrincipal,
                };
                var partidaRepasse = new LancamentoContabilBO.Partida()
                {
                    IdClienteFornecedor = contaAReceber.IdCliente,
                    IdContaContabil = contaAReceber.Cliente.IdContaCliente.GetValueOrDefault(),
                    ValorDebito = contaAReceber.ValorPrincipal
                };
                var partidaValoresPagos = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = IdContaContabil,
                    ValorCredito = contaAReceber.ValorPrincipal
                };
                lancamento.AdicionaPartida(partidaRepasse);
                lancamento.AdicionaPartida(partidaValoresPagos);
                return lancamento;
            };
            foreach (var contaAReceber in contasAReceber) // já filtrados antes
            {
                // Same reuse rule as for payables: only a saved title with an existing entry
                // passes that entry's id on.
                var lancamentoExistente = (contaAReceber.Id == 0 || !lancamentosExistentes.ContainsKey(contaAReceber.Id)) ? null : lancamentosExistentes[contaAReceber.Id];
                var numeroDocumento = String.IsNullOrWhiteSpace(contaAReceber.NumeroDocumento) ? String.Empty : "DOC." + contaAReceber.NumeroDocumento + " ";
                var idLancamentoAtual = (lancamentoExistente == null) ? 0 : lancamentoExistente.Id;
                var lancamentoDoValorPrincipal = contabilizaValorPrincipal(contaAReceber, numeroDocumento, idLancamentoAtual);
                lancamentos.Add(lancamentoDoValorPrincipal);
            }
            return lancamentos;
        }

        #endregion

        #region privados

        /// <summary>
        /// Copies a validated client/supplier row onto a business object. Flag strings become
        /// booleans by comparison with "1", so "0" or a missing value gives false. Id is not
        /// written, so an existing object keeps its id and a new one keeps its default.
        /// </summary>
        private void adapta(ClienteFornecedor clifor, ClienteFornecedorBO cliforBO)
        {
            cliforBO.Ativo = clifor.Ativo == "1";
            cliforBO.Bairro = clifor.Bairro;
            cliforBO.Cep = clifor.Cep;
            cliforBO.Cnpj = clifor.Cnpj;
            cliforBO.Complemento = clifor.Complemento;
            cliforBO.Cpf = clifor.Cpf;
            cliforBO.Email = clifor.Email;
            cliforBO.EmailNFe = clifor.EmailNFe;
            cliforBO.EmailNotificacaoPagamentos = clifor.EmailNotificacaoPagamentos;
            cliforBO.Fax = clifor.Fax;
            cliforBO.FormaDeCobranca = clifor.FormaDeCobranca;
            cliforBO.IdMunicipio = clifor.IdMunicipio;
            cliforBO.InscricaoEstadual = clifor.InscricaoEstadual;
            cliforBO.InscricaoMunicipal = clifor.InscricaoMunicipal;
            cliforBO.IsCliente = clifor.IsCliente == "1";
            cliforBO.IsFornecedor = clifor.IsFornecedor == "1";
            cliforBO.Juridica = clifor.Juridica == "1";
            cliforBO.Logradouro = clifor.Logradouro;
            cliforBO.Nome = clifor.Nome;
            cliforBO.NomeFantasia = clifor.NomeFantasia;
            cliforBO.Numero = clifor.Numero;
            cliforBO.CodigoIsoDoPais = clifor.Pais;
            // Keeps a repository already set on the object and fills it only when it is absent.
            cliforBO.Repositorio = cliforBO.Repositorio ?? repositorio;
            cliforBO.Rg = clifor.Rg;
            cliforBO.Telefone = clifor.Telefone;
            cliforBO.Telefone1 = clifor.Telefone1;
            cliforBO.Telefone2 = clifor.Telefone2;
            // Protest settings come from the system parameters, not from the row. The number of
            // days is 0 when protest is off.
            cliforBO.IsProtestar = IsProtestar;
            cliforBO.DiasProtesto = IsProtestar ? DiasProtesto : 0;
        }

        /// <summary>
        /// Copies a validated payable row onto a business object. The emission date is the batch's
        /// DataDaTransacao date. The due date and the cash-flow date are both the row's due date
        /// parsed with dd/MM/yyyy, and .Value throws if that parse gives null. Valor takes the
        /// declared total.
        /// </summary>
        private void adapta(ContaAPagar contaAPagar, ContaAPagarBO contaAPagarBO)
        {
            contaAPagarBO.CodigoDeBarras = contaAPagar.CodigoDeBarras;
            contaAPagarBO.DataEmissao = DataDaTransacao.Date;
            contaAPagarBO.DataFluxoDeCaixa = contaAPagar.DataVencimento.ToDateTime("dd/MM/yyyy").Value;
            contaAPagarBO.DataVencimento = contaAPagarBO.DataFluxoDeCaixa;
            contaAPagarBO.FormaDeCobranca = contaAPagar.FormaDeCobranca;
            contaAPagarBO.IdAnoAgricola = contaAPagar.IdAnoAgricola;
            contaAPagarBO.IdEmpresa = contaAPagar.IdEmpresa.ToInt();
            contaAPagarBO.IdOrigem = contaAPagar.IdOrigem.ToInt();
            contaAPagarBO.IdFornecedor = contaAPagar.IdFornecedor;
            contaAPagarBO.IdMoeda = contaAPagar.IdMoeda.ToInt();
            contaAPagarBO.NumeroDocumento = contaAPagar.NumeroDocumento;
            contaAPagarBO.NumeroParcela = contaAPagar.NumeroParcela;
            contaAPagarBO.Observacoes = contaAPagar.Observacoes;
            contaAPagarBO.Origem = Constants.Constants.OrigensDeCadastros.Integracao;
            contaAPagarBO.Repositorio = repositorio;
            contaAPagarBO.Tipo = Constants.Constants.TiposDeCadastros.Titulo;
            contaAPagarBO.Valor = contaAPagar.ValorTotal.ToDecimal();
            contaAPagarBO.ValorDosJurosProvisionados = contaAPagar.ValorDosJurosProvisionados.ToDecimal();
            contaAPagarBO.ValorPrincipal = contaAPagar.ValorPrincipal.ToDecimal();
        }

        /// <summary>
        /// Receivable version of adapta: the dates are handled the same way and the five amounts
        /// are copied. There is no total, form of collection or barcode to copy.
        /// </summary>
        private void adapta(ContaAReceber contaAReceber, ContaAReceberBO contaAReceberBO)
        {
            contaAReceberBO.DataEmissao = DataDaTransacao.Date;
            contaAReceberBO.DataFluxoDeCaixa = contaAReceber.DataVencimento.ToDateTime("dd/MM/yyyy").Value;
            contaAReceberBO.DataVencimento = contaAReceberBO.DataFluxoDeCaixa;
            contaAReceberBO.IdAnoAgricola = contaAReceber.IdAnoAgricola;
            contaAReceberBO.IdCliente = contaAReceber.IdCliente;
            contaAReceberBO.IdEmpresa = contaAReceber.IdEmpresa.ToInt();
            contaAReceberBO.IdOrigem = contaAReceber.IdOrigem.ToInt();
            contaAReceberBO.IdMoeda = contaAReceber.IdMoeda.ToInt();
            contaAReceberBO.NumeroDocumento = contaAReceber.NumeroDocumento;
            contaAReceberBO.NumeroParcela = contaAReceber.NumeroParcela;
            contaAReceberBO.Observacoes = contaAReceber.Observacoes;
            contaAReceberBO.Origem = Constants.Constants.OrigensDeCadastros.Integracao;
            contaAReceberBO.Repositorio = repositorio;
            contaAReceberBO.Tipo = Constants.Constants.TiposDeCadastros.Titulo;
            contaAReceberBO.ValorPrincipal = contaAReceber.ValorPrincipal.ToDecimal();
            contaAReceberBO.ValorDosJurosAReceber = contaAReceber.ValorDosJurosAReceber.ToDecimal();
            contaAReceberBO.ValorDaMultaAReceber = contaAReceber.ValorDaMultaAReceber.ToDecimal();
            contaAReceberBO.ValorDeOutrosAcrescimosAReceber = contaAReceber.ValorDeOutrosAcrescimosAReceber.ToDecimal();
            contaAReceberBO.ValorDosDescontosAAplicar = contaAReceber.ValorDosDescontosAAplicar.ToDecimal();
        }

        #endregion

        #region classes auxiliares

        /// <summary>
        /// One imported row: its raw text, its position in the file and the batch id. The three
        /// views parse the same text in different layouts, and which one is meaningful depends on
        /// the kind of batch being validated.
        /// </summary>
        public class Item : BasicBO
        {
            private int idImportacao;
            public int IdImportacao
            {
                get
                {
                    return idImportacao;
                }
                set
                {
                    if (idImportacao == value)
                    {
                        return;
                    }
                    idImportacao = value;
                    NotifyPropertyChanged(TP.IdImportacao);
                }
            }
            private int sequencia;
            public int Sequencia
            {
                get
                {
                    return sequencia;
                }
                set
                {
                    if (sequencia == value)
                    {
                        return;
                    }
                    sequencia = value;
                    NotifyPropertyChanged(TP.Sequencia);
                }
            }
            private string dados;
            public string Dados
            {
                get
                {
                    return dados;
                }
                set
                {
                    if (String.Equals(dados, value))
                    {
                        return;
                    }
                    dados = value;
                    NotifyPropertyChanged(TP.Dados);
                }
            }
            #region auxiliares
            /// <summary>
            /// Built on first access and then cached, so the row is split only once. Changing Dados
            /// afterwards does not refresh a view that was already built.
            /// </summary>
            private ClienteFornecedor clienteFornecedor;
            public ClienteFornecedor ClienteFornecedor
            {
                get
                {
                    if (clienteFornecedor != null)
                    {
                        return clienteFornecedor;
                    }
                    clienteFornecedor = new ClienteFornecedor(this);
                    return clienteFornecedor;
                }
            }
            /// <summary>
            /// Same lazy caching as ClienteFornecedor, with the payable layout.
            /// </summary>
            private ContaAPagar contaAPagar;
            public ContaAPagar ContaAPagar
            {
                get
                {
                    if (contaAPagar != null)
                    {
                        return contaAPagar;
                    }
                    contaAPagar = new ContaAPagar(this);
                    return contaAPagar;
                }
            }
            /// <summary>
            /// Same lazy caching, with the receivable layout.
            /// </summary>
            private ContaAReceber contaAReceber;
            public ContaAReceber ContaAReceber
            {
                get
                {
                    if (contaAReceber != null)
                    {
                        return contaAReceber;
                    }
                    contaAReceber = new ContaAReceber(this);
                    return contaAReceber;
                }
            }

            #endregion

            #region métodos

            /// <summary>
            /// Subscribed by AdicionaItem. It copies the batch id or repository when the batch
            /// raises a change with the matching property name and ignores every other name. The
            /// sender is cast with as, so it has to be the batch itself.
            /// </summary>
            public void ImportacaoChanged(object sender, PropertyChangedEventArgs e)
            {
                var propriedade = e.PropertyName;
                switch (propriedade)
                {
                    case TPD.Id:
                        IdImportacao = (sender as ImportacaoDeDadosBO).Id;
                        return;
                    case TPD.Repositorio:
                        // garantindo a propagação do repositório na hierarquia
                        repositorio = (sender as ImportacaoDeDadosBO).Repositorio;
                        return;
                }
            }

            #endregion
        }

        /// <summary>
        /// Validation message: its number within one Valida call, the sequence of the row it refers
        /// to (null for batch-level summary errors) and the text.
        /// </summary>
        public class Erro : BasicBO
        {
            private int idImportacao;
            public int IdImportacao
            {
                get
                {
                    return idImportacao;
                }
                set
                {
                    if (idImportacao == value)
                    {
                        return;
                    }
                    idImportacao = value;
                    NotifyPropertyChanged(TP.IdImportacao);
                }
            }
            private int? sequenciaDoItem;
            public int? SequenciaDoItem
            {
                get
                {
                    return sequenciaDoItem;
                }
                set
                {
                    if (Nullable.Equals(sequenciaDoItem, value))
                    {
                        return;
                    }
                    sequenciaDoItem = value;
                    NotifyPropertyChanged(TP.SequenciaDoItem);
                }
            }
            private int sequencia;
            public int Sequencia
            {
                get
                {
                    return sequencia;
                }
                set
                {
                    if (sequencia == value)
                    {
                        return;
                    }
                    sequencia = value;
                    NotifyPropertyChanged(TP.Sequencia);
                }
            }
            private string descricaoDoErro;
            public string DescricaoDoErro
            {
                get
                {
                    return descricaoDoErro;
                }
                set
                {
                    if (String.Equals(descricaoDoErro, value))
                    {
                        return;
                    }
                    descricaoDoErro = value;
                    NotifyPropertyChanged(TP.DescricaoDoErro);
                }
            }

            #region métodos

            /// <summary>
            /// Assigns through the setters, so each value that differs from the field's default
            /// calls NotifyPropertyChanged. A null item sequence matches the default and returns
            /// early.
            /// </summary>
            public Erro(int sequencia, int? sequenciaDoItem, string descricao)
            {
                Sequencia = sequencia;
                SequenciaDoItem = sequenciaDoItem;
                DescricaoDoErro = descricao;
            }

            /// <summary>
            /// Same propagation as Item.ImportacaoChanged, subscribed by AdicionaErro.
            /// </summary>
            public void ImportacaoChanged(object sender, PropertyChangedEventArgs e)
            {
                var propriedade = e.PropertyName;
                switch (propriedade)
                {
                    case TPD.Id:
                        IdImportacao = (sender as ImportacaoDeDadosBO).Id;
                        return;
                    case TPD.Repositorio:
                        // garantindo a propagação do repositório na hierarquia
                        repositorio = (sender as ImportacaoDeDadosBO).Repositorio;
                        return;
                }
            }

            #endregion
        }

        /// <summary>
        /// Client/supplier layout of 27 semicolon-separated fields, with the operation at index 0.
        /// Every getter returns the trimmed field, or null when the field is absent, empty or
        /// whitespace, so validation treats blank and missing columns alike.
        /// </summary>
        public class ClienteFornecedor
        {
            /// <summary>
            /// Null when the row text is null or empty; every getter then returns null.
            /// </summary>
            private readonly string[] campos = null; // se necessário os campos são indexados aqui, já que só precisamos saber que eles existem

            public Item Item { get; }
            /// <summary>
            /// Reads through to the row, so it always matches Item.Sequencia.
            /// </summary>
            public int Sequencia { get { return Item.Sequencia; } }
            /// <summary>
            /// Example: for a row starting "op1; Name ;", Operacao is "op1" and Nome is "Name". A
            /// row with only five fields leaves Cpf and every later getter null.
            /// </summary>
            public string Operacao { get { return (campos != null && campos.Length >= 1 && !String.IsNullOrWhiteSpace(campos[0])) ? campos[0].Trim() : null; } }
            public string Nome { get { return (campos != null && campos.Length >= 2 && !String.IsNullOrWhiteSpace(campos[1])) ? campos[1].Trim() : null; } }
            public string NomeFantasia { get { return (campos != null && campos.Length >= 3 && !String.IsNullOrWhiteSpace(campos[2])) ? campos[2].Trim() : null; } }
            public string Juridica { get { return (campos != null && campos.Length >= 4 && !String.IsNullOrWhiteSpace(campos[3])) ? campos[3].Trim() : null; } }
            public string Cnpj { get { return (campos != null && campos.Length >= 5 && !String.IsNullOrWhiteSpace(campos[4])) ? campos[4].Trim() : null; } }
            public string Cpf { get { return (campos != null && campos.Length >= 6 && !String.IsNullOrWhiteSpace(campos[5])) ? campos[5].Trim() : null; } }
            public string Pais { get { return (campos != null && campos.Length >= 7 && !String.IsNullOrWhiteSpace(campos[6])) ? campos[6].Trim() : null; } }
            public string InscricaoEstadual { get { return (campos != null && campos.Length >= 8 && !String.IsNullOrWhiteSpace(campos[7])) ? campos[7].Trim() : null; } }
            public string Email { get { return (campos != null && campos.Length >= 9 && !String.IsNullOrWhiteSpace(campos[8])) ? campos[8].Trim() : null; } }
            public string Logradouro { get { return (campos != null && campos.Length >= 10 && !String.IsNullOrWhiteSpace(campos[9])) ? campos[9].Trim() : null; } }
            public string Numero { get { return (campos != null && campos.Length >= 11 && !String.IsNullOrWhiteSpace(campos[10])) ? campos[10].Trim() : null; } }
            public string Complemento { get { return (campos != null && campos.Length >= 12 && !String.IsNullOrWhiteSpace(campos[11])) ? campos[11].Trim() : null; } }
            public string Bairro { get { return (campos != null && campos.Length >= 13 && !String.IsNullOrWhiteSpace(campos[12])) ? campos[12].Trim() : null; } }
            public string Cep { get { return (campos != null && campos.Length >= 14 && !String.IsNullOrWhiteSpace(campos[13])) ? campos[13].Trim() : null; } }
            public string Telefone { get { return (campos != null && campos.Length >= 15 && !String.IsNullOrWhiteSpace(campos[14])) ? campos[14].Trim() : null; } }
            public string Telefone1 { get { return (campos != null && campos.Length >= 16 && !String.IsNullOrWhiteSpace(campos[15])) ? campos[15].Trim() : null; } }
            public string Telefone2 { get { return (campos != null && campos.Length >= 17 && !String.IsNullOrWhiteSpace(campos[16])) ? campos[16].Trim() : null; } }
            public string Fax { get { return (campos != null && campos.Length >= 18 && !String.IsNullOrWhiteSpace(campos[17])) ? campos[17].Trim() : null; } }
            public string Rg { get { return (campos != null && campos.Length >= 19 && !String.IsNullOrWhiteSpace(campos[18])) ? campos[18].Trim() : null; } }
            public string IsCliente { get { return (campos != null && campos.Length >= 20 && !String.IsNullOrWhiteSpace(campos[19])) ? campos[19].Trim() : null; } }
            public string IsFornecedor { get { return (campos != null && campos.Length >= 21 && !String.IsNullOrWhiteSpace(campos[20])) ? campos[20].Trim() : null; } }
            public string Ativo { get { return (campos != null && campos.Length >= 22 && !String.IsNullOrWhiteSpace(campos[21])) ? campos[21].Trim() : null; } }
            public string InscricaoMunicipal { get { return (campos != null && campos.Length >= 23 && !String.IsNullOrWhiteSpace(campos[22])) ? campos[22].Trim() : null; } }
            public string CodigoMunicipio { get { return (campos != null && campos.Length >= 24 && !String.IsNullOrWhiteSpace(campos[23])) ? campos[23].Trim() : null; } }
            public string FormaDeCobranca { get { return (campos != null && campos.Length >= 25 && !String.IsNullOrWhiteSpace(campos[24])) ? campos[24].Trim() : null; } }
            public string EmailNotificacaoPagamentos { get { return (campos != null && campos.Length >= 26 && !String.IsNullOrWhiteSpace(campos[25])) ? campos[25].Trim() : null; } }
            public string EmailNFe { get { return (campos != null && campos.Length >= 27 && !String.IsNullOrWhiteSpace(campos[26])) ? campos[26].Trim() : null; } }
            // campos calculados
            public int Id { get; set; }
            /// <summary>
            /// Set by ValidaClientesFornecedores and 0 until a municipality matches. Id, also
            /// filled there, stays 0 for inclusion rows.
            /// </summary>
            public int IdMunicipio { get; set; }

            #region métodos

            /// <summary>
            /// Splits on ';' with no quoting, so a semicolon inside a value shifts every later
            /// field by one position.
            /// </summary>
            public ClienteFornecedor(Item item)
            {
                Item = item;
                campos = String.IsNullOrEmpty(item.Dados) ? null : item.Dados.Split(new System.Char[] { ';' });
            }

            #endregion
        }

        /// <summary>
        /// Payable layout. Fields are read from index 1 on, so this view does not use the first
        /// field of the row. IdContaCorrente and DataDeReferencia are parsed, but no method of the
        /// batch reads them.
        /// </summary>
        public class ContaAPagar
        {
            private readonly string[] campos = null; // se necessário os campos são indexados aqui, já que só precisamos saber que eles existem

            public Item Item { get; }
            public int Sequencia { get { return Item.Sequencia; } }
            public string Operacao { get { return (campos != null && campos.Length >= 2 && !String.IsNullOrWhiteSpace(campos[1])) ? campos[1].Trim() : null; } }
            public string IdOrigem { get { return (campos != null && campos.Length >= 3 && !String.IsNullOrWhiteSpace(campos[2])) ? campos[2].Trim() : null; } }
            public string IdEmpresa { get { return (campos != null && campos.Length >= 4 && !String.IsNullOrWhiteSpace(campos[3])) ? campos[3].Trim() : null; } }
            public string Cnpj { get { return (campos != null && campos.Length >= 5 && !String.IsNullOrWhiteSpace(campos[4])) ? campos[4].Trim() : null; } }
            public string Cpf { get { return (campos != null && campos.Length >= 6 && !String.IsNullOrWhiteSpace(campos[5])) ? campos[5].Trim() : null; } }
            public string Pais { get { return (campos != null && campos.Length >= 7 && !String.IsNullOrWhiteSpace(campos[6])) ? campos[6].Trim() : null; } }
            public string DataEmissao { get { return (campos != null && campos.Length >= 8 && !String.IsNullOrWhiteSpace(campos[7])) ? campos[7].Trim() : null; } }
            public string DataVencimento { get { return (campos != null && campos.Length >= 9 && !String.IsNullOrWhiteSpace(campos[8])) ? campos[8].Trim() : null; } }
            public string NumeroDocumento { get { return (campos != null && campos.Length >= 10 && !String.IsNullOrWhiteSpace(campos[9])) ? campos[9].Trim() : null; } }
            public string NumeroParcela { get { return (campos != null && campos.Length >= 11 && !String.IsNullOrWhiteSpace(campos[10])) ? campos[10].Trim() : null; } }
            public string IdMoeda { get { return (campos != null && campos.Length >= 12 && !String.IsNullOrWhiteSpace(campos[11])) ? campos[11].Trim() : null; } }
            public string TaxaDeCambioInicial { get { return (campos != null && campos.Length >= 13 && !String.IsNullOrWhiteSpace(campos[12])) ? campos[12].Trim() : null; } }
            public string ValorPrincipal { get { return (campos != null && campos.Length >= 14 && !String.IsNullOrWhiteSpace(campos[13])) ? campos[13].Trim() : null; } }
            public string ValorTotal { get { return (campos != null && campos.Length >= 15 && !String.IsNullOrWhiteSpace(campos[14])) ? campos[14].Trim() : null; } }
            public string ValorDosJurosProvisionados { get { return (campos != null && campos.Length >= 16 && !String.IsNullOrWhiteSpace(campos[15])) ? campos[15].Trim() : null; } }
            public string FormaDeCobranca { get { return (campos != null && campos.Length >= 17 && !String.IsNullOrWhiteSpace(campos[16])) ? campos[16].Trim() : null; } }
            public string CodigoDeBarras { get { return (campos != null && campos.Length >= 18 && !String.IsNullOrWhiteSpace(campos[17])) ? campos[17].Trim() : null; } }
            public string Observacoes { get { return (campos != null && campos.Length >= 19 && !String.IsNullOrWhiteSpace(campos[18])) ? campos[18].Trim() : null; } }
            public string IdContaCorrente { get { return (campos != null && campos.Length >= 20 && !String.IsNullOrWhiteSpace(campos[19])) ? campos[19].Trim() : null; } }
            public string DataDeReferencia { get { return (campos != null && campos.Length >= 21 && !String.IsNullOrWhiteSpace(campos[20])) ? campos[20].Trim() : null; } }

            // campos calculados
            public int IdAnoAgricola { get; set; }
            /// <summary>
            /// Filled by ValidaContasAPagar from the client/supplier lookup; 0 when no supplier
            /// matched.
            /// </summary>
            public int IdFornecedor { get; set; }
            /// <summary>
            /// False for a missing operation; otherwise an exact, case-sensitive comparison with
            /// the constant.
            /// </summary>
            public bool IsInclusao { get { return !String.IsNullOrEmpty(Operacao) ? Operacao == Constants.Constants.OperacoesInclusaoAlteracaoExclusao.INCLUSAO : false; } }
            public bool IsAlteracao { get { return !String.IsNullOrEmpty(Operacao) ? Operacao == Constants.Constants.OperacoesInclusaoAlteracaoExclusao.ALTERACAO : false; } }
            public bool IsExclusao { get { return !String.IsNullOrEmpty(Operacao) ? Operacao == Constants.Constants.OperacoesInclusaoAlteracaoExclusao.EXCLUSAO : false; } }
            /// <summary>
            /// Set by ValidaContasAPagar for accepted alteration and exclusion rows and by
            /// CriaContaAPagar for inclusion rows; null otherwise.
            /// </summary>
            public ContaAPagarBO ContaAPagarBO { get; set; }

            #region métodos

            /// <summary>
            /// Same split as the other views: ';' with no quoting, and null when the row text is
            /// empty.
            /// </summary>
            public ContaAPagar(Item item)
            {
                Item = item;
                campos = String.IsNullOrEmpty(item.Dados) ? null : item.Dados.Split(new System.Char[] { ';' });
            }

            #endregion
        }

        /// <summary>
        /// Receivable layout, also read from index 1 on. Indices 13 to 18 hold the principal,
        /// interest, fine, other additions, discounts and total, and index 19 holds the
        /// observations.
        /// </summary>
        public class ContaAReceber
        {
            private readonly string[] campos = null; // se necessário os campos são indexados aqui, já que só precisamos saber que eles existem

            public Item Item { get; }
            public int Sequencia { get { return Item.Sequencia; } }
            public string Operacao { get { return (campos != null && campos.Length >= 2 && !String.IsNullOrWhiteSpace(campos[1])) ? campos[1].Trim() : null; } }
            public string IdOrigem { get { return (campos != null && campos.Length >= 3 && !String.IsNullOrWhiteSpace(campos[2])) ? campos[2].Trim() : null; } }
            public string IdEmpresa { get { return (campos != null && campos.Length >= 4 && !String.IsNullOrWhiteSpace(campos[3])) ? campos[3].Trim() : null; } }
            public string Cnpj { get { return (campos != null && campos.Length >= 5 && !String.IsNullOrWhiteSpace(campos[4])) ? campos[4].Trim() : null; } }
            public string Cpf { get { return (campos != null && campos.Length >= 6 && !String.IsNullOrWhiteSpace(campos[5])) ? campos[5].Trim() : null; } }
            public string Pais { get { return (campos != null && campos.Length >= 7 && !String.IsNullOrWhiteSpace(campos[6])) ? campos[6].Trim() : null; } }
            public string DataEmissao { get { return (campos != null && campos.Length >= 8 && !String.IsNullOrWhiteSpace(campos[7])) ? campos[7].Trim() : null; } }
            public string DataVencimento { get { return (campos != null && campos.Length >= 9 && !String.IsNullOrWhiteSpace(campos[8])) ? campos[8].Trim() : null; } }
            public string NumeroDocumento { get { return (campos != null && campos.Length >= 10 && !String.IsNullOrWhiteSpace(campos[9])) ? campos[9].Trim() : null; } }
            public string NumeroParcela { get { return (campos != null && campos.Length >= 11 && !String.IsNullOrWhiteSpace(campos[10])) ? campos[10].Trim() : null; } }
            public string IdMoeda { get { return (campos != null && campos.Length >= 12 && !String.IsNullOrWhiteSpace(campos[11])) ? campos[11].Trim() : null; } }
            public string TaxaDeCambioInicial { get { return (campos != null && campos.Length >= 13 && !String.IsNullOrWhiteSpace(campos[12])) ? campos[12].Trim() : null; } }
            public string ValorPrincipal { get { return (campos != null && campos.Length >= 14 && !String.IsNullOrWhiteSpace(campos[13])) ? campos[13].Trim() : null; } }
            public string ValorDosJurosAReceber { get { return (campos != null && campos.Length >= 15 && !String.IsNullOrWhiteSpace(campos[14])) ? campos[14].Trim() : null; } }
            public string ValorDaMultaAReceber { get { return (campos != null && campos.Length >= 16 && !String.IsNullOrWhiteSpace(campos[15])) ? campos[15].Trim() : null; } }
            public string ValorDeOutrosAcrescimosAReceber { get { return (campos != null && campos.Length >= 17 && !String.IsNullOrWhiteSpace(campos[16])) ? campos[16].Trim() : null; } }
            public string ValorDosDescontosAAplicar { get { return (campos != null && campos.Length >= 18 && !String.IsNullOrWhiteSpace(campos[17])) ? campos[17].Trim() : null; } }
            public string ValorTotal { get { return (campos != null && campos.Length >= 19 && !String.IsNullOrWhiteSpace(campos[18])) ? campos[18].Trim() : null; } }
            public string Observacoes { get { return (campos != null && campos.Length >= 20 && !String.IsNullOrWhiteSpace(campos[19])) ? campos[19].Trim() : null; } }

            // campos calculados
            public int IdAnoAgricola { get; set; }
            /// <summary>
            /// Filled by ValidaContasAReceber from the client lookup; 0 when no client matched.
            /// </summary>
            public int IdCliente { get; set; }
            public bool IsInclusao { get { return !String.IsNullOrEmpty(Operacao) ? Operacao == Constants.Constants.OperacoesInclusaoAlteracaoExclusao.INCLUSAO : false; } }
            public bool IsAlteracao { get { return !String.IsNullOrEmpty(Operacao) ? Operacao == Constants.Constants.OperacoesInclusaoAlteracaoExclusao.ALTERACAO : false; } }
            public bool IsExclusao { get { return !String.IsNullOrEmpty(Operacao) ? Operacao == Constants.Constants.OperacoesInclusaoAlteracaoExclusao.EXCLUSAO : false; } }
            /// <summary>
            /// Set by ValidaContasAReceber for accepted alteration and exclusion rows and by
            /// CriaContaAReceber for inclusion rows; null otherwise.
            /// </summary>
            public ContaAReceberBO ContaAReceberBO { get; set; }

            #region métodos

            public ContaAReceber(Item item)
            {
                Item = item;
                campos = String.IsNullOrEmpty(item.Dados) ? null : item.Dados.Split(new System.Char[] { ';' });
            }

            #endregion
        }

        /// <summary>
        /// Payables summary, with the count, principal, total and provisioned interest in that
        /// order, each 0 when absent or blank. For example, a line with only two fields reads the
        /// total and the interest as 0.
        /// </summary>
        public class SumarioDeContasAPagar
        {
            private readonly string[] campos = null; // se necessário os campos são indexados aqui, já que só precisamos saber que eles existem
            public int NumeroDeRegistros { get { return (campos != null && campos.Length >= 1 && !String.IsNullOrWhiteSpace(campos[0])) ? campos[0].Trim().ToInt() : 0; } }
            public decimal ValorPrincipal { get { return (campos != null && campos.Length >= 2 && !String.IsNullOrWhiteSpace(campos[1])) ? campos[1].Trim().ToDecimal() : 0M; } }
            public decimal ValorTotal { get { return (campos != null && campos.Length >= 3 && !String.IsNullOrWhiteSpace(campos[2])) ? campos[2].Trim().ToDecimal() : 0M; } }
            public decimal ValorDosJurosProvisionados { get { return (campos != null && campos.Length >= 4 && !String.IsNullOrWhiteSpace(campos[3])) ? campos[3].ToDecimal() : 0M; } }

            #region métodos

            /// <summary>
            /// A null or empty summary makes every value 0, so any batch that has rows then fails
            /// the count check.
            /// </summary>
            public SumarioDeContasAPagar(string sumario)
            {
                campos = String.IsNullOrEmpty(sumario) ? null : sumario.Split(new System.Char[] { ';' });
            }

            #endregion
        }

        /// <summary>
        /// Receivables summary: the count, then principal, interest, fine, other additions,
        /// discounts and total at positions 2 to 7, each 0 when absent or blank.
        /// </summary>
        public class SumarioDeContasAReceber
        {
            private readonly string[] campos = null; // se necessário os campos são indexados aqui, já que só precisamos saber que eles existem
            public int NumeroDeRegistros { get { return (campos != null && campos.Length >= 1 && !String.IsNullOrWhiteSpace(campos[0])) ? campos[0].Trim().ToInt() : 0; } }
            public decimal ValorPrincipal { get { return (campos != null && campos.Length >= 2 && !String.IsNullOrWhiteSpace(campos[1])) ? campos[1].ToDecimal() : 0M; } }
            public decimal ValorDosJurosAReceber { get { return (campos != null && campos.Length >= 3 && !String.IsNullOrWhiteSpace(campos[2])) ? campos[2].ToDecimal() : 0M; } } 
            public decimal ValorDaMultaAReceber { get { return (campos != null && campos.Length >= 4 && !String.IsNullOrWhiteSpace(campos[3])) ? campos[3].ToDecimal() : 0M; } } 
            public decimal ValorDeOutrosAcrescimosAReceber { get { return (campos != null && campos.Length >= 5 && !String.IsNullOrWhiteSpace(campos[4])) ? campos[4].ToDecimal() : 0M; } } 
            public decimal ValorDosDescontosAAplicar { get { return (campos != null && campos.Length >= 6 && !String.IsNullOrWhiteSpace(campos[5])) ? campos[5].ToDecimal() : 0M; } } 
            public decimal ValorTotal { get { return (campos != null && campos.Length >= 7 && !String.IsNullOrWhiteSpace(campos[6])) ? campos[6].ToDecimal() : 0M; } } 

            #region métodos

            /// <summary>
            /// Same split rule as SumarioDeContasAPagar: an empty summary reads as all zeros.
            /// </summary>
            public SumarioDeContasAReceber(string sumario)
            {
                campos = String.IsNullOrEmpty(sumario) ? null : sumario.Split(new System.Char[] { ';' });
            }

            #endregion
        }

        #endregion
    }
}
