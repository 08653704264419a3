/*
 * Stand-in for the report engine "cmll14.dll" (designer, expression engine, expression dialog,
 * RTF editor), which can't be had here. Built by gcc into libcmll14.so, which Mono loads for
 * DllImport "cmll14.dll". It keeps each job's variables, fields, designer actions and RTF
 * objects, evaluates plain expressions, shows no windows and writes each call that it receives
 * as one line to stderr.
 */
#include <ctype.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_JOBS 64
#define MAX_ITEMS 256
#define MAX_TEXT 1024

enum { TYPE_TEXT = 1, TYPE_NUMERIC = 2, TYPE_BOOLEAN = 3 };
enum { NTFY_GETACTIONSTATE = 1, NTFY_EXECUTEACTION = 2, STATE_ENABLED = 1 };
enum { OPTION_PROJECTNAME = 1, OPTION_CAPTION = 2 };
enum { OPEN_EXISTING = 0x01, CREATE_NEW = 0x02, SAVE_CURRENT = 0x20, PLAIN = 0x01 };

typedef int (*callback_t)(int message, int param);
typedef struct { char *name, *content; int type, field; } element_t;
typedef struct { int used; char *text; } rtf_t;
typedef struct { int includeFields; char *text; } expr_t;

static struct job {
  int used;
  callback_t callback;
  element_t elements[MAX_ITEMS];
  int elementCount;
  int actions[MAX_ITEMS]; /* menu ids */
  int actionCount;
  int prohibited[MAX_ITEMS];
  int prohibitedCount;
  int designerOpen;
  char project[MAX_TEXT], caption[MAX_TEXT], error[MAX_TEXT];
} jobs[MAX_JOBS];

static rtf_t rtfs[MAX_ITEMS];

static void trace(const char *format, ...)
{
  va_list args;
  va_start(args, format);
  vfprintf(stderr, format, args);
  va_end(args);
  fputc('\n', stderr);
  fflush(stderr);
}

static struct job *get_job(int job)
{
  return job > 0 && job <= MAX_JOBS && jobs[job - 1].used ? &jobs[job - 1] : NULL;
}

static char *dup(const char *s)
{
  return strdup(s ? s : "");
}

/* Copies s into buffer and gives its length, as the length that a buffer needs less one. */
static int copy_out(const char *s, char *buffer, int size)
{
  if (buffer && size > 0)
    snprintf(buffer, size, "%s", s);
  return (int)strlen(s);
}

int LlJobOpen(void)
{
  for (int i = 0; i < MAX_JOBS; i++)
    if (!jobs[i].used) {
      memset(&jobs[i], 0, sizeof jobs[i]);
      jobs[i].used = 1;
      trace("LlJobOpen() = %d", i + 1);
      return i + 1;
    }
  trace("LlJobOpen() = -1");
  return -1;
}

int LlJobClose(int job)
{
  struct job *j = get_job(job);
  trace("LlJobClose(%d)", job);
  if (!j)
    return -1;
  for (int i = 0; i < j->elementCount; i++) {
    free(j->elements[i].name);
    free(j->elements[i].content);
  }
  j->used = 0;
  return 0;
}

int LlSetNotificationCallback(int job, callback_t callback)
{
  struct job *j = get_job(job);
  trace("LlSetNotificationCallback(%d, %s)", job, callback ? "callback" : "null");
  if (!j)
    return -1;
  j->callback = callback;
  return 0;
}

/* ---- variables and fields ---- */

static int define_start(int job, int field)
{
  struct job *j = get_job(job);
  if (!j)
    return -1;
  int kept = 0;
  for (int i = 0; i < j->elementCount; i++) {
    if (j->elements[i].field == field) {
      free(j->elements[i].name);
      free(j->elements[i].content);
    } else
      j->elements[kept++] = j->elements[i];
  }
  j->elementCount = kept;
  return 0;
}

static element_t *find_element(struct job *j, const char *name, size_t length, int fields)
{
  for (int i = 0; i < j->elementCount; i++) {
    element_t *e = &j->elements[i];
    if ((fields || !e->field) && strlen(e->name) == length && strncmp(e->name, name, length) == 0)
      return e;
  }
  return NULL;
}

static int define(int job, const char *name, const char *content, int type, int field)
{
  struct job *j = get_job(job);
  if (!j || !name || !*name)
    return -1;
  element_t *e = NULL;
  for (int i = 0; i < j->elementCount && !e; i++)
    if (j->elements[i].field == field && strcmp(j->elements[i].name, name) == 0)
      e = &j->elements[i];
  if (e)
    free(e->content);
  else if (j->elementCount < MAX_ITEMS) {
    e = &j->elements[j->elementCount++];
    e->name = dup(name);
    e->field = field;
  } else
    return -1;
  e->content = dup(content);
  e->type = type;
  return 0;
}

int LlDefineVariableStart(int job)
{
  trace("LlDefineVariableStart(%d)", job);
  return define_start(job, 0);
}

int LlDefineFieldStart(int job)
{
  trace("LlDefineFieldStart(%d)", job);
  return define_start(job, 1);
}

int LlDefineVariableExt(int job, const char *name, const char *content, int type)
{
  trace("LlDefineVariableExt(%d, \"%s\", \"%s\", %d)", job, name, content, type);
  return define(job, name, content, type, 0);
}

int LlDefineFieldExt(int job, const char *name, const char *content, int type)
{
  trace("LlDefineFieldExt(%d, \"%s\", \"%s\", %d)", job, name, content, type);
  return define(job, name, content, type, 1);
}

/* ---- expressions: numbers, "strings", names, + - * / and parentheses ---- */

typedef struct { int type; double number; char text[MAX_TEXT]; } value_t;
typedef struct { const char *p; struct job *job; int includeFields; char *error; } parser_t;

static void fail(parser_t *ps, const char *format, ...)
{
  if (*ps->error)
    return;
  va_list args;
  va_start(args, format);
  vsnprintf(ps->error, MAX_TEXT, format, args);
  va_end(args);
}

static void as_text(value_t *v)
{
  if (v->type == TYPE_NUMERIC)
    snprintf(v->text, MAX_TEXT, "%.15g", v->number);
  v->type = TYPE_TEXT;
}

static void skip_blanks(parser_t *ps)
{
  while (isspace((unsigned char)*ps->p))
    ps->p++;
}

static value_t parse_sum(parser_t *ps);

static value_t parse_factor(parser_t *ps)
{
  value_t v = { TYPE_NUMERIC, 0, "" };
  skip_blanks(ps);
  const char *start = ps->p;
  if (*ps->p == '(') {
    ps->p++;
    v = parse_sum(ps);
    skip_blanks(ps);
    if (*ps->p == ')')
      ps->p++;
    else
      fail(ps, "')' expected");
  } else if (*ps->p == '-') {
    ps->p++;
    v = parse_factor(ps);
    if (v.type == TYPE_TEXT)
      fail(ps, "'-' needs a number");
    v.number = -v.number;
    v.type = TYPE_NUMERIC;
  } else if (*ps->p == '"') {
    const char *end = strchr(ps->p + 1, '"');
    if (!end) {
      fail(ps, "unterminated string");
      return v;
    }
    v.type = TYPE_TEXT;
    snprintf(v.text, MAX_TEXT, "%.*s", (int)(end - ps->p - 1), ps->p + 1);
    ps->p = end + 1;
  } else if (isdigit((unsigned char)*ps->p) || *ps->p == '.') {
    char *end;
    v.number = strtod(ps->p, &end);
    ps->p = end;
  } else if (isalpha((unsigned char)*ps->p) || *ps->p == '_') {
    while (isalnum((unsigned char)*ps->p) || *ps->p == '_' || *ps->p == '.')
      ps->p++;
    element_t *e = find_element(ps->job, start, ps->p - start, ps->includeFields);
    if (!e) {
      fail(ps, "unknown name '%.*s'", (int)(ps->p - start), start);
      return v;
    }
    v.type = e->type;
    snprintf(v.text, MAX_TEXT, "%s", e->content);
    if (e->type == TYPE_NUMERIC)
      v.number = strtod(e->content, NULL);
    else if (e->type == TYPE_BOOLEAN)
      v.number = tolower((unsigned char)e->content[0]) == 't';
  } else
    fail(ps, *ps->p ? "unexpected '%c'" : "unexpected end of expression", *ps->p);
  return v;
}

static value_t parse_product(parser_t *ps)
{
  value_t v = parse_factor(ps);
  for (skip_blanks(ps); *ps->p == '*' || *ps->p == '/'; skip_blanks(ps)) {
    char op = *ps->p++;
    value_t r = parse_factor(ps);
    if (v.type == TYPE_TEXT || r.type == TYPE_TEXT)
      fail(ps, "'%c' needs numbers", op);
    v.number = op == '*' ? v.number * r.number : v.number / r.number;
    v.type = TYPE_NUMERIC;
  }
  return v;
}

static value_t parse_sum(parser_t *ps)
{
  value_t v = parse_product(ps);
  for (skip_blanks(ps); *ps->p == '+' || *ps->p == '-'; skip_blanks(ps)) {
    char op = *ps->p++;
    value_t r = parse_product(ps);
    if (op == '+' && (v.type == TYPE_TEXT || r.type == TYPE_TEXT)) {
      as_text(&v);
      as_text(&r);
      strncat(v.text, r.text, MAX_TEXT - strlen(v.text) - 1);
      continue;
    }
    if (v.type == TYPE_TEXT || r.type == TYPE_TEXT)
      fail(ps, "'-' needs numbers");
    v.number = op == '+' ? v.number + r.number : v.number - r.number;
    v.type = TYPE_NUMERIC;
  }
  return v;
}

/* Evaluates text; the error text is left in the job, empty when there is none. */
static value_t evaluate(struct job *j, const char *text, int includeFields)
{
  parser_t ps = { text ? text : "", j, includeFields, j->error };
  j->error[0] = 0;
  value_t v = parse_sum(&ps);
  skip_blanks(&ps);
  if (*ps.p)
    fail(&ps, "unexpected '%c'", *ps.p);
  if (v.type == TYPE_NUMERIC)
    snprintf(v.text, MAX_TEXT, "%.15g", v.number);
  return v;
}

void *LlExprParse(int job, const char *text, int includeFields)
{
  struct job *j = get_job(job);
  trace("LlExprParse(%d, \"%s\", %d)", job, text, includeFields);
  if (!j)
    return NULL;
  evaluate(j, text, includeFields);
  if (j->error[0])
    return NULL;
  expr_t *e = malloc(sizeof *e);
  e->includeFields = includeFields;
  e->text = dup(text);
  return e;
}

int LlExprType(int job, expr_t *e)
{
  struct job *j = get_job(job);
  trace("LlExprType(%d, %p)", job, (void *)e);
  return j && e ? evaluate(j, e->text, e->includeFields).type : -1;
}

int LlExprError(int job, char *buffer, int size)
{
  struct job *j = get_job(job);
  trace("LlExprError(%d, %d)", job, size);
  return j ? copy_out(j->error, buffer, size) : -1;
}

int LlExprEvaluate(int job, expr_t *e, char *buffer, int size)
{
  struct job *j = get_job(job);
  trace("LlExprEvaluate(%d, %p, %d)", job, (void *)e, size);
  if (!j || !e)
    return -1;
  value_t v = evaluate(j, e->text, e->includeFields);
  return j->error[0] ? -1 : copy_out(v.text, buffer, size);
}

void LlExprFree(int job, expr_t *e)
{
  trace("LlExprFree(%d, %p)", job, (void *)e);
  if (e) {
    free(e->text);
    free(e);
  }
}

/* The expression dialog shows nothing and gives the text back unchanged. */
int LlDlgEditLine(int job, void *hwnd, char *buffer, int size, int types, const char *title, int includeFields)
{
  trace("LlDlgEditLine(%d, %p, \"%s\", %d, 0x%x, \"%s\", %d)", job, hwnd, buffer, size, types, title, includeFields);
  return get_job(job) ? 0 : -1;
}

/* ---- designer ---- */

/* Chooses an action as a user would: its state is asked first. */
static void choose(struct job *j, int id)
{
  if (j->callback && j->callback(NTFY_GETACTIONSTATE, id) == STATE_ENABLED)
    j->callback(NTFY_EXECUTEACTION, id);
}

int LlDesignerAddAction(int job, int id, int flags, const char *text, const char *hierarchy, const char *tooltip, int icon, int reserved)
{
  struct job *j = get_job(job);
  trace("LlDesignerAddAction(%d, %d, 0x%x, \"%s\", \"%s\", \"%s\", %d, %d)", job, id, flags, text, hierarchy, tooltip, icon, reserved);
  if (!j || j->actionCount >= MAX_ITEMS)
    return -1;
  j->actions[j->actionCount++] = id;
  return 0;
}

int LlDesignerProhibitAction(int job, int id)
{
  struct job *j = get_job(job);
  trace("LlDesignerProhibitAction(%d, %d)", job, id);
  if (!j || j->prohibitedCount >= MAX_ITEMS)
    return -1;
  j->prohibited[j->prohibitedCount++] = id;
  return 0;
}

int LlDesignerProhibitFunction(int job, const char *function)
{
  trace("LlDesignerProhibitFunction(%d, \"%s\")", job, function);
  return get_job(job) ? 0 : -1;
}

int LlDesignerProhibitEditingObject(int job, const char *object)
{
  trace("LlDesignerProhibitEditingObject(%d, \"%s\")", job, object);
  return get_job(job) ? 0 : -1;
}

/* Opens the designer: a user who tries each registered action's menu item, then closes it. */
int LlDefineLayout(int job, void *hwnd, int projectType)
{
  struct job *j = get_job(job);
  trace("LlDefineLayout(%d, %p, %d)", job, hwnd, projectType);
  if (!j || j->designerOpen)
    return -1;
  j->designerOpen = 1;
  for (int i = 0; i < j->actionCount; i++)
    choose(j, j->actions[i]);
  j->designerOpen = 0;
  j->actionCount = j->prohibitedCount = 0;
  return 0;
}

static struct job *open_designer(int job)
{
  struct job *j = get_job(job);
  return j && j->designerOpen ? j : NULL;
}

int LlDesignerInvokeAction(int job, int id)
{
  struct job *j = open_designer(job);
  trace("LlDesignerInvokeAction(%d, %d)", job, id);
  if (!j)
    return -1;
  for (int i = 0; i < j->prohibitedCount; i++)
    if (j->prohibited[i] == id)
      return -1;
  for (int i = 0; i < j->actionCount; i++)
    if (j->actions[i] == id)
      choose(j, id);
  return 0;
}

int LlDesignerRefreshWorkspace(int job)
{
  trace("LlDesignerRefreshWorkspace(%d)", job);
  return open_designer(job) ? 0 : -1;
}

static int write_project(struct job *j, const char *file)
{
  FILE *f = fopen(file, "w");
  if (!f)
    return -1;
  fprintf(f, "caption=%s\n", j->caption);
  fclose(f);
  return 0;
}

int LlDesignerFileOpen(int job, const char *file, int flags)
{
  struct job *j = open_designer(job);
  trace("LlDesignerFileOpen(%d, \"%s\", 0x%x)", job, file, flags);
  if (!j || !file || !*file)
    return -1;
  FILE *f = fopen(file, "r");
  int exists = f != NULL;
  if (f)
    fclose(f);
  if (((flags & 0x0F) == OPEN_EXISTING && !exists) || ((flags & 0x0F) == CREATE_NEW && exists))
    return -1;
  if ((flags & SAVE_CURRENT) && j->project[0])
    write_project(j, j->project);
  if (!exists && write_project(j, file) < 0)
    return -1;
  snprintf(j->project, MAX_TEXT, "%s", file);
  return 0;
}

int LlDesignerFileSave(int job, int flags)
{
  struct job *j = open_designer(job);
  trace("LlDesignerFileSave(%d, %d)", job, flags);
  return j && j->project[0] ? write_project(j, j->project) : -1;
}

static char *option(struct job *j, int option)
{
  return option == OPTION_PROJECTNAME ? j->project : option == OPTION_CAPTION ? j->caption : NULL;
}

int LlDesignerGetOptionString(int job, int opt, char *buffer, int size)
{
  struct job *j = open_designer(job);
  trace("LlDesignerGetOptionString(%d, %d, %d)", job, opt, size);
  char *value = j ? option(j, opt) : NULL;
  return value ? copy_out(value, buffer, size) : -1;
}

int LlDesignerSetOptionString(int job, int opt, const char *text)
{
  struct job *j = open_designer(job);
  trace("LlDesignerSetOptionString(%d, %d, \"%s\")", job, opt, text);
  char *value = j ? option(j, opt) : NULL;
  if (!value)
    return -1;
  snprintf(value, MAX_TEXT, "%s", text ? text : "");
  return 0;
}

/* ---- RTF objects: handle i + 1 for slot i, so never 0 ---- */

static rtf_t *get_rtf(int job, int handle)
{
  return get_job(job) && handle > 0 && handle <= MAX_ITEMS && rtfs[handle - 1].used ? &rtfs[handle - 1] : NULL;
}

int LlRTFCreateObject(int job)
{
  for (int i = 0; get_job(job) && i < MAX_ITEMS; i++)
    if (!rtfs[i].used) {
      rtfs[i] = (rtf_t){ 1, dup("") };
      trace("LlRTFCreateObject(%d) = %d", job, i + 1);
      return i + 1;
    }
  trace("LlRTFCreateObject(%d) = -1", job);
  return -1;
}

int LlRTFDeleteObject(int job, int handle)
{
  rtf_t *r = get_rtf(job, handle);
  trace("LlRTFDeleteObject(%d, %d)", job, handle);
  if (!r)
    return -1;
  free(r->text);
  r->used = 0;
  return 0;
}

int LlRTFEditObject(int job, int handle, void *hwnd, void *hdc, int projectType, int modal)
{
  trace("LlRTFEditObject(%d, %d, %p, %p, %d, %d)", job, handle, hwnd, hdc, projectType, modal);
  return get_rtf(job, handle) ? 0 : -1;
}

/* Plain text: the RTF without control words (with their space delimiter) and braces. */
static void strip_rtf(const char *s, char *out)
{
  for (; *s; s++) {
    if (*s == '{' || *s == '}')
      continue;
    if (*s == '\\' && s[1] && strchr("\\{}", s[1])) {
      *out++ = *++s;
      continue;
    }
    if (*s == '\\') {
      while (isalpha((unsigned char)s[1]))
        s++;
      if (s[1] == '-')
        s++;
      while (isdigit((unsigned char)s[1]))
        s++;
      if (s[1] == ' ')
        s++;
      continue;
    }
    *out++ = *s;
  }
  *out = 0;
}

int LlRTFGetText(int job, int handle, int flags, char *buffer, int size)
{
  rtf_t *r = get_rtf(job, handle);
  trace("LlRTFGetText(%d, %d, 0x%x, %d)", job, handle, flags, size);
  if (!r)
    return -1;
  if (!(flags & PLAIN))
    return copy_out(r->text, buffer, size);
  char *plain = malloc(strlen(r->text) + 1);
  strip_rtf(r->text, plain);
  int length = copy_out(plain, buffer, size);
  free(plain);
  return length;
}

int LlRTFSetText(int job, int handle, const char *text)
{
  rtf_t *r = get_rtf(job, handle);
  trace("LlRTFSetText(%d, %d, \"%s\")", job, handle, text);
  if (!r)
    return -1;
  free(r->text);
  r->text = dup(text);
  return 0;
}

int LlRTFCopyToClipboard(int job, int handle)
{
  trace("LlRTFCopyToClipboard(%d, %d)", job, handle);
  return get_rtf(job, handle) ? 0 : -1;
}

int LlRTFEditorProhibitAction(int job, int handle, int id)
{
  trace("LlRTFEditorProhibitAction(%d, %d, %d)", job, handle, id);
  return get_rtf(job, handle) ? 0 : -1;
}
